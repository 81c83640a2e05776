/*
 * Details page for one sector of a group war. It shows the owner, how long they have held the
 * sector, the units defending it, and whether a battle there is still running. SetData only stores
 * the sector index. The sector is read and drawn each time Group.Changed fires, and the page hides
 * itself if the group war disappears. The owner profile is drawn through the IProfileView visitor:
 * a user owner triggers a second visit for their group, which hides the start button when that
 * group is the player's own. Two timers keep the texts live: a countdown to battle end and an
 * up-timer counting time since conquest. Both are deregistered before each redraw and on disable.
 */
using battle;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using static drataVio.models.Group.GroupWar;
using drataVio.models.profiles;
using drataVio.town;
using models;
using prefabs.profile;
using scene.transitions;
using UnityEngine;
using UnityEngine.UI;
using static drataVio.core.TimerController.UpTimer;

namespace prefabs {
	public class GroupWarSectorDetailsPage : Page, IProfileView {
		public GameObject activeBattleIndicator;

		public Text activeBattleCountdown;
		public Text detailsText;

		public Button startBattle;

		public Text owner;

		public Text groupName;
		public Text unitCount;
		public UnitImage[] unitImages;

		public ProfileUserInfo profileUser;
		public GameObject user;
		public SimpleLogo groupShield;
		public GameObject harald;


		/// <summary>
		/// Position in the group war's sector list; the title shows it one-based, so index 0 reads
		/// as sector 1.
		/// </summary>
		private int _sectorIndex;
		private Sector _sector;
		private TimerController.UpTimer _conquerTimer;
		private TimerController.Timer _timer;

		public void SetData(int sectorIndex) {
			_sectorIndex = sectorIndex;
		}

		private void OnEnable() {
			Group.Changed += OnGroupChanged;
		}

		private void OnDisable() {
			if (_timer != null) {
				TimerController.DeregisterTimer(_timer);
				_timer = null;
			}
			if (_conquerTimer != null) {
				TimerController.DeregisterTimer(_conquerTimer);
				_conquerTimer = null;
			}
			Group.Changed -= OnGroupChanged;
		}

		public void OnGroupChanged() {
			if (Models.group.groupWar == null) {
				Window.Hide();
			} else {
				UpdateGroupData();
			}
		}

		private void UpdateGroupData() {
			// Re-reads the sector from the current model on every change instead of keeping an
			// older instance.
			_sector = Models.group.groupWar.sectors[_sectorIndex];
			UpdateView();
		}

		private void UpdateView() {
			// Deregistering both timers first keeps repeated group changes from stacking callbacks
			// on the same texts.
			if (_timer != null) {
				TimerController.DeregisterTimer(_timer);
				_timer = null;
			}
			if (_conquerTimer != null) {
				TimerController.DeregisterTimer(_conquerTimer);
				_conquerTimer = null;
			}

			// The button is reset to visible before the owner visit, because Visit(IGroupProfile)
			// may hide it again for the player's own group.
			startBattle.SetActive(true);

			_sector.owner.Accept(this);

			// A missing end time, or one already reached, means no battle is running and the
			// button is usable.
			if (!_sector.dtBattleEnd.HasValue || _sector.dtBattleEnd <= App.ServerNow) {
				activeBattleIndicator.SetActive(false);
				startBattle.GetComponent<CanvasGroup>().alpha = 1;
				startBattle.interactable = true;
			} else if (_sector.dtBattleEnd > App.ServerNow) {
				activeBattleIndicator.SetActive(true);
				
				_timer = TimerController.RegisterTimer((System.DateTime) _sector.dtBattleEnd, delegate(double remaining) {
					var text = (Utilities.FormatTime(remaining));
					// Only assigns text when the formatted time actually changes.
					if (text != activeBattleCountdown.text) {
						activeBattleCountdown.text = text;
					}
				});

				// While a battle runs, the button stays visible but is dimmed to 35% alpha and
				// ignores clicks.
				startBattle.GetComponent<CanvasGroup>().alpha = 0.35f;
				startBattle.interactable = false;
				
			}
			var count = UnitImage.SetAvailability(unitImages, _sector.units);
			unitCount.text = count.ToString("N0");
		}

		public void OnStartBattleClick() {
			var battleTarget = new BattleTargetModel(
					_sector.sectorID,
					_sector.owner,
					_sector.units,
					_sector.positions,
					_sector.skin
			);
			
			// The callback given to the transition opens this page again with the same sector
			// index.
			Transitions.FadeTo(new GroupWarTownController.BattleStartState(battleTarget), () => {
				Window.Show<GroupWarSectorDetailsPage>(delegate(GroupWarSectorDetailsPage p) { p.SetData(_sectorIndex); });
			});
		}

		public override string GetTitle() {
			return Models.i18n.Get("groupWar.sector.title", "sector", _sectorIndex + 1);
		}

		#region Profile views

		public void Visit(IUserProfile profile) {
			owner.text = profile.name;
			profileUser.Refesh(profile);
			user.SetActive(true);
			groupShield.SetActive(true);
			groupName.SetActive(true);
			harald.SetActive(false);

			// The text is filled once right away, so it is not empty before the up-timer's first
			// tick.
			detailsText.text = Models.i18n.Get("groupWar.sectorDetails.user",
					"name", profile.name.Color(BraretiaColor.BLUE),
					"duration", (App.ServerNow - _sector.dtConquer).TotalSeconds.FormatTime().Color(BraretiaColor.BLUE),
					"points", _sector.points.ToString("N0").Color(BraretiaColor.GREEN));

			// The up-timer is stored so UpdateView and OnDisable can deregister it.
			_conquerTimer = TimerController.RegisterUpTimer(_sector.dtConquer, delegate(double elapsed) {
				detailsText.text = elapsed.FormatTime();

				detailsText.text = Models.i18n.Get("groupWar.sectorDetails.user",
						"name", profile.name.Bold().Color(BraretiaColor.BLUE),
						"duration", (elapsed.FormatTime().Bold().Color(BraretiaColor.BLUE)),
						"points", _sector.points.ToString("N0").Color(BraretiaColor.GREEN));
			});
			// Visits the owner's group, which fills the group name and shield.
			profile.group.Accept(this);
		}

		public void Visit(INpcProfile profile) {
			owner.text = profile.name;
			user.SetActive(false);
			groupShield.SetActive(false);
			groupName.SetActive(false);
			harald.SetActive(true);

			detailsText.text = Models.i18n.Get("groupWar.sectorDetails.npc",
					"name", profile.name.Color(BraretiaColor.RED),
					"duration", (App.ServerNow - _sector.dtConquer).TotalSeconds.FormatTime().Color(BraretiaColor.BLUE));

			_conquerTimer = TimerController.RegisterUpTimer(_sector.dtConquer, delegate(double elapsed) {
				detailsText.text = Models.i18n.Get("groupWar.sectorDetails.npc",
						"name", profile.name.Color(BraretiaColor.RED),
						"duration", (elapsed.FormatTime().Color(BraretiaColor.BLUE)));
			});
		}

		public void Visit(IGroupProfile profile) {
			groupName.SetActive(true);
			groupName.text = GroupHelpers.GroupText(profile);
			groupShield.SetData(profile);

			// Attacking a sector held by the player's own group is not offered, so the start
			// button is hidden only in that case.
			if (!GroupHelpers.IsMyGroup(profile)) {
				return;
			}
			
			startBattle.SetActive(false);
		}

		public void Visit(IAdminProfile profile) {
		}

		#endregion
	}
}
