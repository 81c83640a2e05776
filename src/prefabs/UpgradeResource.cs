/*
 * Shows one upgrade cost or time in a single text.
 */
using drataVio.core;
using drataVio.models;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	public class UpgradeResource : MonoBehaviour
	{
		public Text _textCosts;

		public void SetValues(int price, int stock)
		{
			var stockChange = stock - price;
			_textCosts.text = price.ToString("N0");
			// Red when stock is below price, e.g. price 500 with stock 300 gives -200.
			_textCosts.color = (stockChange < 0) ? BraretiaColor.RED : BraretiaColor.WHITE;
		}

		public void SetTime(int val)
		{
			_textCosts.text = Utilities.FormatTime(val);
			_textCosts.color = BraretiaColor.WHITE;
		}

		public void SetBuildingTime(int val)
		{
			_textCosts.text = Utilities.FormatTime(val);
			// Red whenever the town reports a job coin cost above zero.
			_textCosts.color = (Models.town.GetJobCoins() > 0) ? BraretiaColor.RED : BraretiaColor.WHITE;
		}
	}
}
