/*
 * Runs the pre-battle screen. It binds attacker and defender slots to configured positions, places
 * the opponent's defenders from a BattleTargetModel, and lets the player fill attacker slots. Slot
 * edits go through SetUnitToPosition, which places, resizes or removes units held by
 * battleController. The start click checks the total against the battle unit capacity, sends a
 * StartBattle action and, on success, replaces the scene with battle play.
 */
using System.Linq;
using prefabs;
using drataVio.core;
using RSG;
using RSG.Promises;
using scene.transitions;
using scene.ui;

namespace battle.start
{
	public class BattleStartController : UnityEngine.MonoBehaviour
	{
		private const string CM_CAM_MODE = "cameraMode";

		private const string CM_STATE_START = "StartBattle";

		public ABattleController battleController;

		[UnityEngine.Header("Positions")]
		public UnityEngine.Transform defenseLookAtPoint;
		public PositionController[] attackerPositions;
		public PositionController[] defenderPositions;

		[UnityEngine.Header("Camera")]
		public Cinemachine.CinemachineStateDrivenCamera cmStateCam;

		UnityEngine.Vector2 _touchStartPos;

		BattleTargetModel _target;

		public BattleStartHud StartUi{
			get { return UiController.battleStart; }
		}

		void Awake()
		{
			// Slot i is bound to entry i of the configured list, so each configured list must be
			// at least as long as its slot array.
			for(var i = 0; i < attackerPositions.Length; i++)
			{
				attackerPositions[i].SetData(drataVio.models.Models.con.battlePositions[i]);
			}
			for(var i = 0; i < defenderPositions.Length; i++)
			{
				defenderPositions[i].SetData(drataVio.models.Models.con.defensePositions[i]);
			}
		}

		void OnEnable()
		{
			// Jumps the camera animator straight to the start state and sets its mode, so every
			// enable restarts from the start view.
			var anim = cmStateCam.GetComponent<UnityEngine.Animator>();
			anim.Play(CM_STATE_START);
			anim.SetInteger(CM_CAM_MODE, (int)CameraMode.Start);
			// While enabled, this listener refreshes the HUD's unit cap whenever the town model
			// changes; OnDisable removes it.
			drataVio.models.Models.AddListener(drataVio.models.Models.Types.town, OnTownChanged);
		}

		void OnDisable()
		{
			drataVio.models.Models.RemoveListener(OnTownChanged);
		}

		void OnTownChanged()
		{
			StartUi.UpdateMaxUnits(drataVio.models.UnitClass.BATTLE.GetUnitCount());
		}

		public void SetData(BattleTargetModel target)
		{
			_target = target;
			StartUi.Init(this, OnStartBattleClick);
			InitPositions();
		}

		void InitPositions()
		{
			// Example: units {a: 30, b: 10} give 40, so a's badge shows 30 of 40.
			var totalUnits = _target.units.Values.Sum();
			scene.ui.UiController.battleStart.opponentNamePlate.SetData(_target.profile,totalUnits,_target.skin);
			ABattleController.UnitPrefabType prefabType = battleController.GetUnitPrefabType(_target.profile);
			foreach(var entry in _target.units)
			{
				var type = entry.Key;
				var amount = entry.Value;
				// Stored slot number for this type; it must be a valid index into
				// defenderPositions.
				var position = _target.positions[type];
				var unitController = defenderPositions[position];

				var model = new UnitModel(BattlePartyType.OPPONENT, type, amount);

				UnitController controller = battleController.PlaceDefenseUnit(prefabType, model, unitController);
				controller.WarpToPosition(unitController);
				controller.transform.LookAt(defenseLookAtPoint);
				controller.startUi.Enable(amount, totalUnits, type);
			}
		}

		public PositionController GetFirstUnusedPosition(){
			// Null when every attacker slot holds a unit.
			return attackerPositions.FirstOrDefault(x => battleController.GetBattleUnitByPosition(x) == null);
		}

		public void AdjustAttackerPositions()
		{
			// Walks the slots in order and rebuilds each unit in the earliest gap before it. With
			// slots [empty, A, B], A is placed into slot 0 and slot 1 becomes the gap, then B goes
			// into slot 1 and slot 2 becomes the gap. Units are rebuilt from type and startAmount,
			// the count their model was created with.
			PositionController vacantPosition = null;
			foreach(var positionController in attackerPositions)
			{
				var unitController = battleController.GetBattleUnitByPosition(positionController);

				if(unitController && vacantPosition)
				{
					SetUnitToPosition(vacantPosition, unitController.model.type, unitController.model.startAmount);
					vacantPosition = positionController;
				}else if(!unitController){
					vacantPosition = positionController;
				}
			}
		}

		public int GetAssignedUnitsCount()
		{
			// Zero when no units are placed.
			return battleController.battleUnits.Sum(e => e.model.amount);
		}

		public void OnUnitPageSubmit(PositionController positionController, string unitType, int unitNumber)
		{
			SetUnitToPosition(positionController, unitType, unitNumber);
		}

		void SetUnitToPosition(PositionController positionController, string unitType, int unitNumber)
		{
			UnitController unitController = battleController.GetBattleUnitByPosition(positionController);
			// An existing unit is removed on zero, resized in place when the type matches, or
			// removed and then replaced when the type differs.
			if (unitController != null)
			{
				if (unitNumber == 0)
				{
					battleController.RemoveBattleUnit(unitController); return;
				}
				else if(unitController.model.type == unitType){
					// Setting amount raises AmountChanged; unitNumber is non-zero here, so this
					// never marks the unit dead.
					unitController.model.amount = unitNumber; return;
				}else{
					battleController.RemoveBattleUnit(unitController);
				}
			}
			// Clearing an already empty slot does nothing.
			if (unitNumber == 0) return;

			var model = new UnitModel(BattlePartyType.OWN, unitType, unitNumber);
			unitController = battleController.PlaceBattleUnit(ABattleController.UnitPrefabType.PLAYER, model, positionController);
			// New units start at the shared waiting position rather than on their slot.
			unitController.WarpTo(battleController.waitingPosition.transform.position);
		}


		void OnStartBattleClick()
		{
			// No request is sent when no attackers are placed or when their total exceeds the
			// BATTLE capacity.
			if (battleController.battleUnits.Count == 0) return;

            if (battleController.battleUnits.Sum(e=>e.model.amount) > drataVio.models.UnitClass.BATTLE.GetUnitCount())
            {
                Dialog.Error(drataVio.models.Models.i18n.Get("errUnitsExceedingMax"));
                return;
            }

			var boosterIDs = scene.ui.UiController.battleStart.booster.GetActiveBoosters();

			// -1 stands for a defender without a user profile.
			var defendingUserID = -1;
			if (_target.profile is drataVio.models.profiles.IUserProfile)
			{
				defendingUserID = (_target.profile as drataVio.models.profiles.IUserProfile).userID;
			}

			battleController.defenseUnits.Each(x => x.DisableStartUi());
			// Both maps are keyed by unit type, so two slots holding the same type make
			// ToDictionary throw ArgumentException. The second map sends each type's slot number.
			// Success replaces the scene with battle play built from the result; failure goes back
			// at once.
			new drataVio.core.actions.StartBattle(
					new drataVio.core.actions.ActionButton(scene.ui.UiController.battleStart.startButton)
					, _target.sectorID
					, battleController.battleUnits.ToDictionary( e => e.model.type, e => e.model.amount)
					, battleController.battleUnits.ToDictionary( e => e.model.type, e => e.position.con.position)
					, boosterIDs
					, defendingUserID
					, _target.originalBattleID 
				)
				.Run(
				result =>
				{
					Transitions.InstantReplace(scene.Controllers.battle.GetBattlePlay(result));
				}, a => Transitions.BackInstant()
				);
		}

		public void PrepareForIntro(bool introRunning)
		{
			// While the intro runs, the close button and the booster panel are disabled.
			scene.ui.UiController.battleStart.closeButton.interactable = !introRunning;
			scene.ui.UiController.battleStart.booster.SetActive( !introRunning);
		}
		public void EnableFightOverlay(bool active)
		{
			scene.ui.UiController.battleStart.startButton.SetActive(active);
		}

		
	}
}
