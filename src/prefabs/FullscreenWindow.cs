/*
 * Base class for pages shown by Fullscreen. Its close and back buttons play the close sound and
 * call Fullscreen. Fullscreen calls OnClose before it hides the page.
 */
using drataVio.models;
using drataVio.core.actions;
using scene.audio;
using UnityEngine;

namespace prefabs {
	public abstract class FullscreenWindow : MonoBehaviour {

		public bool IsInstantiated() {
			return gameObject.scene.name != null;
		}

		public void Hide() {
			Fullscreen.Hide(this);
		}

		public virtual void OnCloseClick() {
			Sound.WINDOW_CLOSE.Play();
			Hide();
		}

		public virtual void OnBackClick() {
			Sound.WINDOW_CLOSE.Play();
			Fullscreen.Back();
		}

		public virtual void OnClose() {

		}

	}
}
