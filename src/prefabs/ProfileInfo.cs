/*
 * Three-line text panel: Show sets all lines and activates it, Hide deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.core;

namespace prefabs
{
	public class ProfileInfo : MonoBehaviour {
		public Text top;
		public Text middle;
		public Text bottom;

		public void Show(string topText, string middleText, string bottomText) {
			top.text = topText;
			middle.text = middleText;
			bottom.text = bottomText;

			this.SetActive (true);
		}

		public void Hide() {
			this.SetActive (false);
		}
	}
}
