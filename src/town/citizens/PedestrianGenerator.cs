/*
 * Builds a random pedestrian look on Awake. It picks the fat or the skinny part set, activates one
 * random hair, head, torso and legs object from that set, and moves each under this transform.
 * Afterwards every inactive direct child is destroyed.
 */
using System;
using UnityEngine;

namespace town.citizens
{
    public class PedestrianGenerator : MonoBehaviour
    {           
        public Character fat;
        public Character skinny;

        private void Awake ()
        {
            // decide whether it is a fat or skinny citizen
            var citizen = UnityEngine.Random.Range(0, 10) < 4 ? fat : skinny;
            
            // and prepare its looks
            citizen.Prepare(transform);

            // destroy all inactive gameobjects
            foreach (Transform child in transform)
            {
                if(!child.gameObject.activeSelf)
                    Destroy(child.gameObject);
            }
        }

        [Serializable]
        public class Character
        {
            public GameObject[] hair;
            public GameObject[] heads;
            public GameObject[] torsos;
            public GameObject[] legs;
        
            public void Prepare(Transform parent)
            {
                Prepare(hair, parent);
                Prepare(heads, parent);
                Prepare(torsos, parent);
                Prepare(legs, parent);
            }

            private void Prepare(GameObject[] source, Transform parent)
            {
                // Each part array needs at least one entry; an empty array makes this index lookup
                // fail.
                var pickedObj = source[UnityEngine.Random.Range(0, source.Length)];
                pickedObj.SetActive(true);
                pickedObj.transform.parent = parent;
            }
        }
    }
}
