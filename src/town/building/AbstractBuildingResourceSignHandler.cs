/*
 * Base for building components that show a clickable resource sign. It reads the building's
 * resource from config by the object name, creates its own copy of the explosion effect at the
 * sign, and provides Adjust to colour and animate the sign by fill level.
 */
using drataVio.models;
using drataVio.models.types;
using models;
using UnityEngine;
using Object = UnityEngine.Object;

namespace town.building {
    public abstract class AResourceSignHandler : MonoBehaviour {
        public ParticleSystem resourceExplosion;

        [HideInInspector]
        public Animator sign;
        [HideInInspector]
        public MeshRenderer signRenderer;
        protected string _resource;
        protected ParticleSystem _resourceExplosion;

        public bool Clickable { get; protected set; }

        private void Awake() {
            _resource = Models.con.buildings[name].resource;
            _resourceExplosion = Object.Instantiate(resourceExplosion, transform);
            // The explosion copy is placed at the sign but with no rotation.
            _resourceExplosion.transform.position = sign.transform.position;
            _resourceExplosion.transform.rotation = Quaternion.identity;
        }

        protected void Adjust (int resourceAmount, int resourceMax) {
            bool full = resourceAmount >= resourceMax;
            // A full store turns the second material red and stops the sign's animator; e.g. 100
            // of 100 gives red and a still sign, 99 of 100 gives black and an animated one.
            signRenderer.materials[1].color = full ? BraretiaColor.RED : BraretiaColor.TRUE_BLACK;
            sign.enabled = !full;
        }
    }
}
