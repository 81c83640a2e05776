/*
 * Base view whose Init runs the subclass DoInit only on the first call. Activity is the
 * GameObject's own active flag.
 */
using UnityEngine;

namespace scene {
	public abstract class AView : MonoBehaviour, IView {

		private bool _initialized;

		protected abstract void DoInit();

		public void Init() {
			if (!_initialized) {
				DoInit();
				_initialized = true;
			}
		}

		public abstract ACameraController GetCamera();

		public bool IsActive() {
			return gameObject.activeSelf;
		}

		public void SetActive(bool active) {
			gameObject.SetActive(active);
		}
	}
}
