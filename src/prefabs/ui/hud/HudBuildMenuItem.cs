/*
 * Scroller entry for one building in the build menu. Town.MayUpgrade picks what the entry shows:
 * an outpost or requirement hint with info button, a max-level note, a running upgrade with
 * countdown and complete button, or the costs with an upgrade button. SetData stores the model and
 * renders it. Refresh hides every optional element first and then shows those for the current
 * case. A running upgrade registers a once-per-second timer for remaining time and percentage. The
 * timer is deregistered on every refresh and on destroy, so a reused entry drops the previous
 * building's timer.
 */
using System.Linq;
using drataVio;
using drataVio.core;
using drataVio.models;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.ui.hud
{
	public sealed class HudBuildMenuItem : InfiniteScroller<Town.Building>.Entry
	{
		[Header("Init View")]
		public Image buildingIcon;
		public Text buildingName;

		[Header("Refresh Data")]
		public Text levelText;
		public GameObject costsContainer;
		public UpgradeResource money;
		public Text time;
		public GameObject upgradeContainer;
		public Text countdown;
		public Button upgradeButton;
		public Button completeButton;
		public GameObject infoContainer;
		public Text requirementText;
		public Button infoButton;

		private Town.Building _model;
		private Town.NextEntry _nextBuilding;

		private TimerController.Timer _timer;


		public override void SetData(Town.Building building)
		{
			_model = building;
			buildingIcon.sprite = ResourceHolder.buildingGoldNamed[_model.type];
			buildingName.text = _model.GetName();
			Refresh();
		}

		
		public void OnInfoClick()
		{
			Sound.BUTTON.Play();
			Window.Show<BuildingUpgradePage>(e => e.SetType(_model.type));
		}


		public void OnUpgradeClick()
		{
			BuildingHelper.HandleUpgrade(upgradeButton, _model);
		}


		public void OnCompleteClick()
		{
			BuildingHelper.HandleUpgrade(completeButton, _model);
		}


		private void OnDestroy()
		{
			if (_timer != null)
			{
				TimerController.DeregisterTimer(_timer);
				_timer = null;
			}
		}


		private void Refresh()
		{
			if (_timer != null)
			{
				TimerController.DeregisterTimer(_timer);
				_timer = null;
			}

			Constants.Building con = _model.GetCon();
			// Shows the current level against the configured maximum, for example "3 | 10".
			levelText.text = _model.level + " | " + con.maxLevel;
			time.text = Utilities.FormatTime(_model.upgradeDuration);

			upgradeButton.SetActive(false);
			completeButton.SetActive(false);
			costsContainer.SetActive(false);
			upgradeContainer.SetActive(false);
			infoContainer.SetActive(false);
			infoButton.SetActive(false);

			switch (Models.town.MayUpgrade(_model))
			{
				case Town.FailureReason.Outpost:
					string wareType = Constants.Outpost.SHOP_TO_WARETYPE[_model.type];
					requirementText.text = Models.i18n.Get("outpost.title." + wareType);
					infoContainer.SetActive(true);
					infoButton.SetActive(true);
					break;
				case Town.FailureReason.Requirements:
					// Names the first required building whose level is still below the needed
					// value.
					var firstRequirement = _model.buildingRequirements.FirstOrDefault(
						v => Models.town.buildings[v.Key].level < v.Value);
					requirementText.text = Models.i18n.Get("building." + firstRequirement.Key + ".name");
					infoContainer.SetActive(true);
					infoButton.SetActive(true);
					break;
				case Town.FailureReason.MaxLevel:
					requirementText.text = Models.i18n.Get("maxLevelReached");
					infoContainer.SetActive(true);
					break;
				case Town.FailureReason.Upgrading:
					_nextBuilding = _model.GetNext();
					completeButton.SetActive(true);

					// Fills the countdown at once so it is not empty before the first timer tick.
					var remaining = (_nextBuilding.dtEnd - App.ServerNow).TotalSeconds;
					OnSecondTick(remaining);
					_timer = TimerController.RegisterTimer(
						_nextBuilding.dtEnd, OnSecondTick, 1
					);

					upgradeContainer.SetActive(true);
					break;
				case Town.FailureReason.None:
					money.SetValues(_model.upgradeCosts.money, Models.town.wares.money);
					costsContainer.SetActive(true);
					upgradeButton.SetActive(true);
					break;
			}
		}


		/// <summary>
		/// Example: a 600 s upgrade with 150 s left gives 1 - 150/600 = 0.75, shown by the P0
		/// format as 75 % (spacing depends on culture), while time shows the formatted 150 s.
		/// </summary>
		private void OnSecondTick(double remaining)
		{
			var total = (_nextBuilding.dtEnd - _nextBuilding.dtStart).TotalSeconds;
			var progress = 1 - remaining / total;
			var progressText = progress.ToString("P0");

			time.text = Utilities.FormatTime(remaining);
			countdown.text = progressText;
		}
	}
}
