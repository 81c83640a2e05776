/*
 * One building choice in SelectionBuilding, showing the building's icon, its name with num in
 * parentheses, and a live countdown to its dtEnd. SetData drops any timer from the entry's
 * previous data, draws the current remaining time at once, then registers a timer that calls
 * OnSecondTick for later updates.
 */
using drataVio;
using drataVio.core;
using drataVio.models;
using drataVio.models.types;
using models;
using scene;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.inventory
{
	public class SelectionBuildingEntry : MonoBehaviour
	{		
		public Image icon;
		public Image border;
		public Text nameAndLevelText;
		public Text remainingText;
		
		private TimerController.Timer _timer;
		
		private SelectionBuilding _controller;
		
		public Town.NextEntry model { get; private set; }				
		
		public void SetData(SelectionBuilding controller, Town.NextEntry nextEntry)
		{
			_controller = controller;
			
			model = nextEntry;
			// The old timer must go first; otherwise it would keep writing the previous entry's
			// countdown into this text.
			ClearTimer();
			
			icon.sprite = ResourceHolder.buildingGoldNamed[model.type];
			nameAndLevelText.text = Models.i18n.Get("building." + model.type + ".name") +  " (" + model.num + ")";
			border.color = BraretiaColor.BLACK;
			// Drawn immediately so the text is correct before the first timer tick.
			OnSecondTick((model.dtEnd - App.ServerNow).TotalSeconds);
                        
			_timer = TimerController.RegisterTimer(model.dtEnd, OnSecondTick, 1);
		}
		
		private void OnSecondTick(double remaining)
		{
			remainingText.text = Utilities.FormatTime(remaining);
		}

		public void OnClick()
		{
			_controller.ItemClicked(this);
		}

		public void SetSelected(bool selected)
		{
			border.color = selected ? BraretiaColor.GOLD : BraretiaColor.BLACK;
		}

		private void ClearTimer()
		{
			if (_timer != null)
			{
				TimerController.DeregisterTimer(_timer);
				_timer = null;
			}
		}
	}
}
