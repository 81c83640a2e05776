/*
 * Keeps this object active while editing and deactivates it on Awake once the game is playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace scene {
    [ExecuteInEditMode]
    public class SceneEditorController : MonoBehaviour {

        private void Awake() {
            gameObject.SetActive(!Application.isPlaying);
        }
    }
}
