/*
 * Swaps renderers' first material between paired default and highlight materials held by one scene
 * instance. The arrays are paired by index, so defaultMaterial[i] must match highlightMaterial[i].
 * UpdateMaterial works through the static instance set in Awake, so a highlighter must have woken
 * before it is called.
 */
using UnityEngine;

namespace town.building {
    public class BuildingHighlighter : MonoBehaviour {
        public Material[] defaultMaterial;
        public Material[] highlightMaterial;
        private static BuildingHighlighter _instance;

        private void Awake() {
            _instance = this;
        }

        public static void UpdateMaterial(Renderer[] renderer, bool hovered) {
            if (hovered) {
                foreach (var r in renderer) {
                    for (int i = 0; i < _instance.defaultMaterial.Length; i++) {
                        // Only a renderer whose first material is a known default is changed, and
                        // the first match wins; other materials stay as they are.
                        if (_instance.defaultMaterial[i] != r.sharedMaterials[0]) {
                            continue;
                        }

                        // The array is copied, changed and assigned back, since editing the
                        // returned array alone does not update the renderer.
                        var materials = r.sharedMaterials;
                        materials[0] = _instance.highlightMaterial[i];
                        r.sharedMaterials = materials;
                        break;
                    }
                }
            }
            else {
                // Reverse mapping, from highlight back to default.
                foreach (var r in renderer) {
                    for (int i = 0; i < _instance.highlightMaterial.Length; i++) {
                        if (_instance.highlightMaterial[i] != r.sharedMaterials[0]) {
                            continue;
                        }

                        var materials = r.sharedMaterials;
                        materials[0] = _instance.defaultMaterial[i];
                        r.sharedMaterials = materials;
                        break;
                    }
                }
            }
        }
    }
}
