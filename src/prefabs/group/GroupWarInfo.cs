/*
 * Shows a group's war totals, derives losses as total minus won, and fills a ratio bar.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;
using drataVio.models.profiles;

namespace prefabs.group
{
	public class GroupWarInfo : MonoBehaviour {
		public Text gwTotal;
		public Text gwWon;
		public Text gwLost;
		public Text gwRatioText;
		public Image gwRatio;

		public void Init(IGroupProfileable group) {
		    float total = group.groupWarsTotal;
		    float won = group.groupWarsWon;
		    float lost = total - won;
		    // Avoids dividing by zero; e.g. 8 won of 10 gives 0.8, shown as "80 %" or similar by
		    // P0 and filling 80% of the bar.
		    float ratio = total > 0 ? won/total : 0f;
			gwTotal.text = total.ToString("N0");
			gwWon.text = won.ToString("N0");
			gwLost.text = lost.ToString("N0");
		    gwRatioText.text = ratio.ToString("P0");
		    gwRatio.fillAmount = ratio;
		}
	}
}
