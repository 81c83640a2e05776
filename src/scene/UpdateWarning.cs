/*
 * Click handler that calls App.OpenStore and then App.Quit.
 */
using drataVio;
using UnityEngine;

namespace scene {
    public class UpdateWarning : MonoBehaviour {
        public void OnClick() {
            App.OpenStore();
            App.Quit();
        }
    }
}
