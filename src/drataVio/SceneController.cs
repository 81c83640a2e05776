/*
 * Loads the Game scene additively behind a loading screen and then starts it. LoadGameScene
 * returns a promise that resolves once loading finishes. StartGameScene must come after it: it
 * makes Game the active scene, enables its first root object and returns that object's start
 * promise. A startLoading flag in DataStore marks an unfinished load, so the next launch falls
 * back to the lowest quality level.
 */
using System.Collections;
using drataVio.core;
using RSG;
using scene;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace drataVio {
    public class SceneController : MonoBehaviour {

        public LoadingScreen loadingScreen;

        public IPromise LoadGameScene() {
            var promise = new Promise();
            StartCoroutine(DoLoadGameScene(promise));
            return promise;
        }
        private IEnumerator DoLoadGameScene(IPendingPromise promise) {
            loadingScreen.Show();

            var t0 = System.DateTime.UtcNow;
            var asyncOp = SceneManager.LoadSceneAsync("Game", LoadSceneMode.Additive);

            //in case the game crashed during startup, disable LOD for next start to reduce startup time on old devices
            if (DataStore.GetInt("startLoading") > 0) {
                QualitySettings.SetQualityLevel(0);
            }
            // The flag stays set if the app dies before loading ends, and it is deleted after
            // loading or on quit.
            DataStore.SetInt("startLoading", 1);

            // wait until the asynchronous scene fully loads
            while (asyncOp.isDone == false) {
                // The loading screen stays up after the promise resolves; HideLoadingScreen hides
                // it as a separate step.
                loadingScreen.SetProgress(asyncOp.progress);
                yield return null;
            }
            var t1 = System.DateTime.UtcNow;
            Debug.LogWarning("XXXX loading scene took "+(t1 - t0).TotalMilliseconds+" ms");

            DataStore.DeleteKey("startLoading");

            promise.Resolve();
        }

        private void OnApplicationQuit() {
            DataStore.DeleteKey("startLoading");
        }

        public void HideLoadingScreen() {
            loadingScreen.Hide();
        }

        public IPromise StartGameScene() {
            var scene = SceneManager.GetSceneByName("Game");

            SceneManager.SetActiveScene(scene);
            // The first root object must be saved inactive so that it is enabled only here; if it
            // is already active, the method throws.
            var go = scene.GetRootGameObjects()[0];
            if (go.activeSelf) {
                // happens, when scenes are edited or a script mistake happens
                throw new System.InvalidOperationException("GameController is allready enabled - please disable GameController in Game.scene");
            }
            go.SetActive(true);

            return global::scene.GameController.startPromise;
        }
    }
}
