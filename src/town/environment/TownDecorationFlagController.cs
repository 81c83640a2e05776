/*
 * Shows a flag decoration textured with the first _flags entry whose numeric name is in the user's
 * townDecorations. When no entry matches, it hides itself.
 */
using System;
using System.Linq;
using UnityEngine;
using drataVio.models.profiles;

namespace town.environment
{
    public class TownDecorationFlagController : ATownDecoration
    {
        [SerializeField]
        private Renderer[] _renderers;
        [SerializeField]
        private Texture[] _flags;

        public override void MaybeShow(IUserProfileable user)
        {
            // Each texture name must parse as an int or int.Parse throws. When several match,
            // array order decides.
            var v = Array.Find(_flags, x => user.townDecorations.Contains(int.Parse(x.name)));
            if (!v)
            {
                gameObject.SetActive(false);
                return;
            }
            
            var id = Shader.PropertyToID("_Diffuse");
            foreach (var renderer in _renderers)
            {
                var materials = renderer.sharedMaterials;
                // Slot 1 is a shared material, so changing its texture affects every renderer
                // using that material. Renderers that already show this texture are skipped.
                if (materials[1].GetTexture(id) == v)
                    continue;
                
                materials[1].SetTexture(id, v);
                renderer.sharedMaterials = materials;
            }
            gameObject.SetActive(true);
        }
    }
}
