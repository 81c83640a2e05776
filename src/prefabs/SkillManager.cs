/*
 * Edits each unit's training skills as a local draft before they are saved. Every town change
 * reconciles the draft and a free-point pool with the town's saved training, then refreshes
 * labels, buttons and navigation tiles. Up and down clicks change one skill of the selected unit.
 * The saved town value is the floor and a configured maximum is the ceiling, and points move
 * between the draft and the pool. Save sends the whole draft, reverts copy town entries back and
 * refund points, and paid resets run a purchase action and re-copy town data when it succeeds. The
 * draft exists only after a town change or a reset-all return, so Enable and the click handlers
 * depend on one having happened.
 */
using System;
using System.Collections.Generic;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.tutorial;
using models;
using scene;
using scene.audio;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace prefabs
{
	public class SkillManager : MonoBehaviour
	{
		public GameObject disabler;
		public UnitDisplay unitDisplay;
		public GameObject naviDisplay;
		public TrainingUnit[] navigation;
		public Text freePoints;
		public CanvasGroup skills;
		public Button powerUp;
		public Text powerDisplay;
		public Button powerDown;
		public Button healthUp;
		public Text healthDisplay;
		public Button healthDown;
		public Button medEvacUp;
		public Text medEvacDisplay;
		public Button medEvacDown;

		public Button saveButton;

		public UpgradeResource resetUnitCosts;
		public Button resetUnitButton;

		public UpgradeResource resetAllCosts;
		public Button resetAllButton;

		public Button revertButton;
		public Button revertAllButton;

		public Text pointsHintCaption;

		/// <summary>
		/// Navigation tile of the unit being edited. It is refreshed from the draft together with
		/// the large unit display.
		/// </summary>
		private TrainingUnit _navigationItem;
		/// <summary>
		/// Stays null until Enable first runs, and the refresh methods return early while it is
		/// empty. Disable does not clear it, so the reset-unit buttons keep following the last
		/// selected unit.
		/// </summary>
		private string _currentUnitType;

		/// <summary>
		/// Free points the town reported last. Comparing against it tells whether the town granted
		/// points or took some back.
		/// </summary>
		private int _baseFreePoints;
		/// <summary>
		/// Points the draft may still spend: the town's free points, minus draft increases, plus
		/// draft decreases.
		/// </summary>
		private int _freePoints;

		// holds current training data
		private Dictionary<string, Town.UnitTraining> _training;

		/// <summary>
		/// Reset prices computed in RefreshResetTexts. A coin price above zero sends the reset
		/// through the purchase confirmation dialog instead of running it directly.
		/// </summary>
		private int _resetUnitCoins;
		private int _resetAllCoins;
		private int _resetUnitMoney;
		private int _resetAllMoney;


		private void Start()
		{
			pointsHintCaption.text = Models.i18n.Get("training.points.hint",
				"building", Models.i18n.Get("building.trainingGrounds.name").Color(BraretiaColor.BLUE)
			);
		}

		private void OnEnable()
		{
			Town.Changed += OnTownChange;
		}


		private void OnDisable()
		{
			Town.Changed -= OnTownChange;
		}


		/// <summary>
		/// Runs on every town change. It reconciles the draft first, because every refresh below
		/// reads _training and _freePoints.
		/// </summary>
		private void OnTownChange()
		{
			int newFreePoints = Models.town.trainingPointsFree;
			// With no draft yet, or fewer free points than before, unsaved edits are dropped and
			// the draft is rebuilt from the town.
			if (_training == null || newFreePoints < _baseFreePoints)
			{
				_freePoints = newFreePoints;
				_baseFreePoints = newFreePoints;
				CloneTownTraining();
			}
			else if (newFreePoints > _baseFreePoints)
			{
				// Only the newly granted difference is added, so draft edits survive. Example:
				// base 5 with 3 points spent in the draft leaves free 2; if the town now reports
				// 7, free becomes 4 and base becomes 7.
				_freePoints += (newFreePoints - _baseFreePoints);
				_baseFreePoints = newFreePoints;
			}
			RefreshFreePoints();
			RefreshResetTexts();
			RefreshDirtyDependentButtons();
			RefreshNavigation();
		}


		/// <summary>
		/// Example: 1000 money per hour makes a unit reset cost 4000 and a full reset cost 10000.
		/// The coin prices come from BuyAndStart for those amounts.
		/// </summary>
		private void RefreshResetTexts()
		{
			double perHour = BuyAndStart.GetMoneyPerHour();
			_resetUnitMoney = (int) Math.Floor(perHour * 4);
			_resetAllMoney = (int) Math.Floor(perHour * 10);
			resetUnitCosts.SetValues(_resetUnitMoney, Models.town.wares.money);
			_resetUnitCoins = BuyAndStart.GetCoinsForMoney(_resetUnitMoney);
			resetAllCosts.SetValues(_resetAllMoney, Models.town.wares.money);
			_resetAllCoins = BuyAndStart.GetCoinsForMoney(_resetAllMoney);
		}


		/// <summary>
		/// Replaces the draft with a Clone() of every town entry, discarding any unsaved edits.
		/// </summary>
		private void CloneTownTraining()
		{
			_training = new Dictionary<string, Town.UnitTraining>();

			foreach (var kvp in Models.town.training)
			{
				_training[kvp.Key] = kvp.Value.Clone();
			}
		}


		/// <summary>
		/// Selects a unit for editing. _training must hold the unit's type, or the indexer throws.
		/// </summary>
		public void Enable(TrainingUnit navItem)
		{
			_navigationItem = navItem;
			_currentUnitType = navItem.type;

			disabler.SetActive(false);
			unitDisplay.Enable(_currentUnitType, _training[_currentUnitType]);
			naviDisplay.SetActive(false);

			skills.alpha = 1;
			MakeButtonsInteractable(true);
			RefreshUpDown();
			RefreshDirtyDependentButtons();
		}


		/// <summary>
		/// Dims the skill panel and blanks the three values. The selected type is kept, so
		/// RefreshDirtyDependentButtons still judges the unit reset by that unit.
		/// </summary>
		public void Disable()
		{
			disabler.SetActive(true);

			skills.alpha = 0.4f;
			unitDisplay.Disable();
			naviDisplay.SetActive(true);

			powerDisplay.text = "--";
			healthDisplay.text = "--";
			medEvacDisplay.text = "--";

			MakeButtonsInteractable(false);
			RefreshDirtyDependentButtons();
		}


		private void MakeButtonsInteractable(bool interactable)
		{
			powerUp.interactable = interactable;
			powerDown.interactable = interactable;

			healthUp.interactable = interactable;
			healthDown.interactable = interactable;

			medEvacUp.interactable = interactable;
			medEvacDown.interactable = interactable;
		}


		private void RefreshFreePoints()
		{
			freePoints.text = Models.i18n.Get("training.points.free", "points", _freePoints.ToString().Color(BraretiaColor.GREEN));
		}


		/// <summary>
		/// Rewrites the three value labels for the selected unit only.
		/// </summary>
		private void RefreshUpDown()
		{
			// only refresh if unit was actually activated
			if (string.IsNullOrEmpty(_currentUnitType))
			{
				return;
			}

			var training = _training[_currentUnitType];
			powerDisplay.text = training.power > 0 ? "+" + training.power + "%" : "--";
			healthDisplay.text = training.health > 0 ? "+" + training.health + "%" : "--";
			medEvacDisplay.text = training.medEvac > 0 ? "+" + training.medEvac + "%" : "--";
		}


		private void RefreshDisplay()
		{
			RefreshUpDown();
			RefreshUnitDisplays();
			RefreshFreePoints();
			RefreshDirtyDependentButtons();
		}


		private void RefreshUnitDisplays()
		{
			// only refresh if unit was actually activated
			if (string.IsNullOrEmpty(_currentUnitType))
			{
				return;
			}

			var training = _training[_currentUnitType];
			_navigationItem.Refresh(training);
			unitDisplay.unit.Refresh(training);
		}


		/// <summary>
		/// Save and revert appear only while the draft differs from the town. The paid reset
		/// buttons appear only when nothing is unsaved and the town has spent points, for all units
		/// or for the current one.
		/// </summary>
		private void RefreshDirtyDependentButtons()
		{
			var saveRevertVisible = IsTrainingModified();
			saveButton.interactable = saveRevertVisible;
			revertButton.SetActive(saveRevertVisible);
			revertAllButton.SetActive(saveRevertVisible);

			var allTrainingPointsSpent = Models.town.HasTrainingPointsSpent();

			resetAllButton.SetActive(!saveRevertVisible && allTrainingPointsSpent);
			resetAllCosts.SetActive(!saveRevertVisible && allTrainingPointsSpent);

			var unitTrainingPointsSpent = !string.IsNullOrEmpty(_currentUnitType) &&
			                              Models.town.training[_currentUnitType].total > 0;
			resetUnitButton.SetActive(!saveRevertVisible && unitTrainingPointsSpent);
			resetUnitCosts.SetActive(!saveRevertVisible && unitTrainingPointsSpent);
		}


		/// <summary>
		/// Compares each town entry with the draft entry under the same key using Equals. A missing
		/// draft counts as unmodified, and a town key absent from the draft would throw.
		/// </summary>
		private bool IsTrainingModified()
		{
			if (_training == null)
			{
				return false;
			}

			foreach (var trainingKvp in Models.town.training)
			{
				if (!trainingKvp.Value.Equals(_training[trainingKvp.Key]))
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Moves the change through the free pool: raising a value from 3 to 4 costs one point, and
		/// lowering it from 4 to 2 refunds two.
		/// </summary>
		private void MaybeRefresh(int oldValue, int newValue)
		{
			if (oldValue == newValue)
			{
				return;
			}
			Sound.BUTTON.Play();
			_freePoints += oldValue - newValue;
			RefreshDisplay();
		}


		/// <summary>
		/// Raises a draft value by one. With no free points, or with the value already at maxValue,
		/// it wraps to minValue and refunds what the draft had added. Example: min 2, max 5, value
		/// 5 becomes 2 and frees 3 points. With free 0, value 4 and min 2, it also drops to 2.
		/// </summary>
		private void Up(ref int value, int minValue, int maxValue)
		{
			var oldValue = value;
			var newValue = value;

			if (_freePoints == 0 || oldValue == maxValue)
			{
				newValue = minValue;
			}
			else
			{
				newValue++;
			}

			value = newValue;
			MaybeRefresh(oldValue, newValue);
		}


		/// <summary>
		/// Lowers a draft value by one, never below minValue. At minValue it wraps up by every free
		/// point, capped at maxValue. Example: min 2, max 10, free 3 gives 5 and spends 3. With no
		/// free points nothing changes, and MaybeRefresh returns early.
		/// </summary>
		private void Down(ref int value, int minValue, int maxValue)
		{
			var oldValue = value;
			var newValue = value;

			if (oldValue == minValue)
			{
				newValue = Math.Min(minValue + _freePoints, maxValue);
			}
			else
			{
				newValue--;
			}

			value = newValue;
			MaybeRefresh(oldValue, newValue);
		}


		/// <summary>
		/// The draft field is passed by ref, so Up edits the draft entry in place. The town's saved
		/// value is the floor, so saved training cannot be removed here.
		/// </summary>
		public void OnPowerUpClick()
		{
			Sound.BUTTON.Play();
			Up(
				ref _training[_currentUnitType].power,
				Models.town.training[_currentUnitType].power,
				Models.con.game.maxSkillPower
			);
		}


		public void OnPowerDownClick()
		{
			Sound.BUTTON.Play();
			Down(
				ref _training[_currentUnitType].power,
				Models.town.training[_currentUnitType].power,
				Models.con.game.maxSkillPower
			);
		}


		public void OnHealthUpClick()
		{
			Sound.BUTTON.Play();
			Up(
				ref _training[_currentUnitType].health,
				Models.town.training[_currentUnitType].health,
				Models.con.game.maxSkillHealth
			);
		}


		public void OnHealthDownClick()
		{
			Sound.BUTTON.Play();
			Down(
				ref _training[_currentUnitType].health,
				Models.town.training[_currentUnitType].health,
				Models.con.game.maxSkillHealth
			);
		}


		public void OnMedEvacUpClick()
		{
			Sound.BUTTON.Play();
			Up(
				ref _training[_currentUnitType].medEvac,
				Models.town.training[_currentUnitType].medEvac,
				Models.con.game.maxSkillMedEvac
			);
		}


		public void OnMedEvacDownClick()
		{
			Sound.BUTTON.Play();
			Down(
				ref _training[_currentUnitType].medEvac,
				Models.town.training[_currentUnitType].medEvac,
				Models.con.game.maxSkillMedEvac
			);
		}


		public void OnRevertAllClick()
		{
			Sound.BUTTON.Play();
			RevertAll();
		}


		/// <summary>
		/// Restores every draft entry from the town and returns each difference in totals to the
		/// pool: a draft total of 7 against a town total of 4 frees 3. It ends with Disable, so a
		/// unit must be selected again.
		/// </summary>
		public void RevertAll()
		{
			var bonus = 0;
			foreach (var trainingKvp in Models.town.training)
			{
				bonus += _training[trainingKvp.Key].total - trainingKvp.Value.total;
				_training[trainingKvp.Key] = trainingKvp.Value.Clone();
			}
			_freePoints += bonus;
			RefreshFreePoints();
			RefreshDirtyDependentButtons();
			Disable();
			RefreshNavigation();
		}


		/// <summary>
		/// Each tile reads the draft entry of its own type, so every tile's type must be a key of
		/// _training.
		/// </summary>
		private void RefreshNavigation()
		{
			foreach (TrainingUnit item in navigation)
			{
				item.Refresh(_training[item.type]);
			}
		}


		/// <summary>
		/// Reverts only the selected unit and leaves it selected, unlike RevertAll.
		/// </summary>
		public void OnRevertUnitClick()
		{
			Sound.BUTTON.Play();
			var townTraining = Models.town.training[_currentUnitType];

			_freePoints += _training[_currentUnitType].total - townTraining.total;
			_training[_currentUnitType] = townTraining.Clone();
			RefreshDisplay();
		}


		/// <summary>
		/// Called when a paid reset of all units succeeds. It rebuilds the whole draft from town
		/// data.
		/// </summary>
		private void OnResetAllReturn(DefaultResult result)
		{
			CloneTownTraining();
			RefreshDisplay();
			RefreshNavigation();
		}


		/// <summary>
		/// A reset with a coin price asks the user to confirm a purchase covering the missing
		/// money. A reset without one runs BuyTrainingReset directly. Both paths finish in
		/// OnResetAllReturn.
		/// </summary>
		public void OnResetAllClick()
		{
			Sound.BUTTON.Play();

			if (_resetAllCoins > 0)
			{
				// Money shortfall shown in the dialog. Example: a cost of 10000 with 6500 held
				// shows 3,500 under the N0 format.
				var neededResources = _resetAllMoney - Models.town.wares.money;
				var title = Models.i18n.Get("buyAndStart.training.title");
				var message = Models.i18n.Get("buyAndStart.training.resources", "num", neededResources.ToString("N0"))
				              + "\n" + Models.i18n.Get("buy.confirm.text", "price", _resetAllCoins.ToString("N0"));
				Dialog.ConfirmBuy(
					_resetAllCoins,
					new BuyAndStartTrainingReset(new ActionButton(resetAllButton), "all", _resetAllCoins).SetOnSuccess(
						OnResetAllReturn),
					title,
					message
				);
				return;
			}

			new BuyTrainingReset(new ActionButton(resetAllButton), "all").Run(OnResetAllReturn);
		}


		/// <summary>
		/// Copies only the current unit's town entry back into the draft.
		/// </summary>
		private void OnResetUnitReturn(DefaultResult result)
		{
			_training[_currentUnitType] = Models.town.training[_currentUnitType].Clone();
			RefreshDisplay();
		}


		public void OnResetUnitClick()
		{
			Sound.BUTTON.Play();

			if (_resetUnitCoins > 0)
			{
				var neededResources = _resetUnitMoney - Models.town.wares.money;
				var title = Models.i18n.Get("buyAndStart.training.title");
				var message = Models.i18n.Get("buyAndStart.training.resources", "num", neededResources.ToString("N0"))
				              + "\n" + Models.i18n.Get("buy.confirm.text", "price", _resetUnitCoins.ToString("N0"));
				Dialog.ConfirmBuy(
					_resetUnitCoins,
					new BuyAndStartTrainingReset(new ActionButton(resetUnitButton), _currentUnitType, _resetUnitCoins)
						.SetOnSuccess(OnResetUnitReturn),
					title,
					message
				);
				return;
			}

			new BuyTrainingReset(new ActionButton(resetUnitButton), _currentUnitType).Run(OnResetUnitReturn);
		}


		/// <summary>
		/// Sends the full draft dictionary for all units, then redraws the editor and tiles.
		/// </summary>
		public void OnSaveButtonClick()
		{
			Sound.BUTTON.Play();
			new SetTraining(new ActionButton(saveButton), _training)
				.Run(result =>
				{
					RefreshDisplay();
					RefreshNavigation();
				});
		}
	}
}
