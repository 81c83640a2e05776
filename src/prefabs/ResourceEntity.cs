/*
 * Displays one resource count, in short or full format, with its icon.
 */
using drataVio.core;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	public class ResourceEntity : MonoBehaviour
	{
		public Text textNum;
		public Image image;

		public void SetValue(int num, bool shortNum = true)
		{
			textNum.text = shortNum ? Utilities.ShortNum(num, false) : num.ToString("N0");
			// Zero hides the number and dims the optional image; a negative amount is drawn red, a
			// positive one white.
			textNum.SetActive(!(num == 0));
			textNum.color = num > 0 ? BraretiaColor.WHITE : BraretiaColor.RED;
			if (image)
			{
				image.color = num != 0 ? BraretiaColor.TRUE_WHITE : BraretiaColor.TRUE_WHITE_A32;
			}
		}
	}
}
