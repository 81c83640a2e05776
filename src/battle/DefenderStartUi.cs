/*
 * Floating badge over a defending unit. It turns to the main camera every frame and shows the
 * unit's icon and its share of all defenders.
 */
using drataVio.core;
using drataVio.models;
using UnityEngine.UI;

namespace battle
{
	public class DefenderStartUi : UnityEngine.MonoBehaviour
	{
		public Image icon;
		public Slider ratioDisplay;

		void Update()
		{
			transform.LookAt(UnityEngine.Camera.main.transform);
		}


		public void Enable( int unitNum, int totalUnits, string type)
		{
			this.SetActive(true);
			// Example: 30 of 120 defenders sets max 120 and value 30, a quarter-full bar.
			ratioDisplay.maxValue = (float)totalUnits;
			ratioDisplay.value = (float)unitNum;
			icon.sprite = Models.con.units[type].typeIcon;
		}

		public void Disable()
		{
			this.SetActive(false);
		}
	}
}
