/*
 * Dresses a viking on Awake. It activates one random head, torso, legs, shoes and extra item from
 * the viking set and moves each under this transform, then destroys inactive direct children. Each
 * slot also destroys its own unpicked variants right away.
 */
using System;
using System.Linq;
using UnityEngine;

namespace town.citizens
{
    public class VikingGenerator : MonoBehaviour
    {   
        public Character viking;
        
        private void Awake()
        {
            viking.Prepare(this.transform);

            // destroy all inactive gameobjects
            foreach (Transform child in this.transform)
            {
                if(!child.gameObject.activeSelf)
                    Destroy(child.gameObject);
            }
        }

        [Serializable]
        public class Character
        {
            public GameObject[] heads;
            public GameObject[] torsos;
            public GameObject[] legs;
            public GameObject[] shoes;
            public GameObject[] varItems;

            public void Prepare(Transform parent)
            {
                Prepare(heads, parent);
                Prepare(torsos, parent);
                Prepare(legs, parent);
                Prepare(shoes, parent);
                Prepare(varItems, parent);
            }

            private void Prepare(GameObject[] source, Transform parent)
            {
                var pickedObj = source[UnityEngine.Random.Range(0, source.Length)];
                pickedObj.SetActive(true);
                pickedObj.transform.parent = parent;

                // make sure all childs (render objects) of unused render variants are dead
                foreach (var obj in source.Where(x => !x.activeSelf))
                {
                    Destroy(obj);
                }
            }
        }
    }
}
