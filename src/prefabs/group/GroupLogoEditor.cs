/*
 * Builds a group logo from three selectors and encodes it as the string
 * "sign.signColor.shieldColor", e.g. "3.0.5". SetImage decodes such a string into the selectors
 * and redraws the preview. The selectors call OnLayerUpdated after each step, which round-trips
 * through the same string.
 */
using System;
using drataVio.models;
using scene;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group {
    public class GroupLogoEditor : MonoBehaviour {
        public SimpleLogo preview;
        public LogoSignSelector groupSignLayer;
        public LogoColorSelector shieldColorLayer;
        public LogoColorSelector signColorLayer;

        private bool _init;

        public void InitForMyGroup() {
            SetImage(Models.group.image);
        }

        public string GetCurrentImage() {
            return groupSignLayer.active + "." + signColorLayer.active + "." + shieldColorLayer.active;
        }

        public void OnLayerUpdated() {
            SetImage(GetCurrentImage());
        }

        public void SetImage(string imageString) {
            try {
                var values = imageString.Split('.');
                groupSignLayer.SetActive(Int32.Parse(values[0]));
                signColorLayer.SetActive(Int32.Parse(values[1]));
                shieldColorLayer.SetActive(Int32.Parse(values[2]));
            } catch(Exception ex) {
                throw new ArgumentException("cannot parse '" + imageString + "' - " + ex.Message);
            }

            preview.SetData(groupSignLayer.active, signColorLayer.active, shieldColorLayer.active);
        }
    }
}
