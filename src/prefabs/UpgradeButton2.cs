/*
 * Wraps an upgrade button, exposing its interactable flag, label and a green or gold background
 * style.
 */
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	public class UpgradeButton2 : MonoBehaviour
	{
		public enum Style
		{
			DEFAULT,
			COINS
		}

		public Button button;
		public Image image;
		public Text label;

		public bool interactable
		{
			get { return button.interactable; }
			set { button.interactable = value; }
		}

		public void SetLabel(string labelText)
		{
			// Text and colour are only written when they change.
			if (labelText != label.text)
			{
				label.text = labelText;
			}
		}

		public void SetStyle(Style style)
		{
			var newColor = (style == Style.DEFAULT) ? BraretiaColor.GREEN : BraretiaColor.GOLD;
			if (newColor != image.color)
			{
				image.color = newColor;
			}
		}
	}
}
