/*
 * Colors a region's mesh. It reuses a shared material whose color roughly matches; otherwise it
 * creates one per-region material instance on first need and recolors it on each later call.
 */
using drataVio.core;
using UnityEngine;

namespace drataVio.map
{
    public sealed class Region : MonoBehaviour
    {
        public MeshRenderer mesh;
        public Material[] sharedMaterials;

        private Material _exclusiveMaterial;

        private void SharedOrExclusiveColor(Color color)
        {
            foreach (var material in sharedMaterials)
            {
                // The first roughly matching shared material wins, and shared materials are
                // assigned but never modified.
                if (material.color.RoughlyEquals(color))
                {
                    mesh.sharedMaterial = material;
                    return;
                }
            }
            // not using exclusive material yet? instantiate new
            if (_exclusiveMaterial == null)
            {
                // Cloned once from whatever shared material the mesh holds at the time, then
                // reused for every later non-matching color.
                _exclusiveMaterial = new Material(mesh.sharedMaterial);
            }
            _exclusiveMaterial.color = color;
            mesh.sharedMaterial = _exclusiveMaterial;
        }

        public void SetColor(Color color)
        {
            SharedOrExclusiveColor(color);
        }

    }
}
