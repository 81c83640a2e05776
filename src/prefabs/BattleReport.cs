/*
 * Fills the full-screen battle result window from a GetBattleInfo.Result. Init works out whether
 * the local user attacked and won, then sets the headline, victory or defeat visuals, both sides'
 * unit losses, the loot and the optional revenge and double-loot buttons. Opponent details arrive
 * through the profile visitor: Init passes the window to the opponent's Accept, and the Visit
 * overloads fill the opponent column. battleID and the click handlers read the stored result, so
 * Init must run first. PrepareForIntro must run before Init for the ad offer to be held back
 * during the intro.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using core.unityAds;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;
using scene.audio;
using scene;
using scene.transitions;
using models;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Sector = drataVio.models.Constants.Sector;
using User = drataVio.models.User;

namespace prefabs
{
	public class BattleReport : FullscreenWindow, IProfileView
	{
		[Header("Navigation and background")]
		public Button closeButton;
		public Image bgLostOverlay;

		[Header("Overview")]
		public Text resultText;

		public Text medEvacResult;
		public Image victory;
		public Image defeat;
		public Image victorySmall;
		public Image defeatSmall;
		public AudioSource victorySound;
		public AudioSource defeatSound;

		[Header("My result")]
		public Logo myLogo;

		public Text myName;
		public Text myRank;
		public Text myGroupInfo;
		public Text myGroupRank;
		public Text myUnits;
		public RemainingUnit[] myRemainingUnits;

		[Header("Opponent result")]
		public Logo opponentLogo;

		public Text opponentName;
		public Text opponentRank;
		public Text opponentGroupInfo;
		public Text opponentGroupRank;
		public Text opponentUnits;
		public RemainingUnit[] opponentRemainingUnits;

		[Header("Rewards")]
		public Transform resourcesContainer;

		public ResourceEntity money;
		public ResourceEntity silver;
		public ResourceEntity cloth;
		public ResourceEntity amber;
		public ResourceEntity iron;
		public ResourceEntity rankPoints;

		[Header("Misc")]
		public Transform adsContainer;

		public Image adsAlreadyGranted;
		public Button adsButton;

		public Button startRevenge;

		public Animator ani;

		[Header("Intro")]
		public GameObject introMask;

		public GameObject introBox;

		private GetBattleInfo.Result _bi;

		private bool _animate;

		private Action _closeAction;
		private bool _introRunning;

		/// <summary>
		/// Returns 0 until Init has stored a result.
		/// </summary>
		public int battleID => _bi != null ? _bi.battleID : 0;

		/// <summary>
		/// Without animation the BattleResult state is played at normalized time 1, so the panel
		/// opens already in its end pose.
		/// </summary>
		private void OnEnable()
		{
			if (!_animate)
			{
				ani.Play("BattleResult", 0, 1);
			}
		}

		/// <summary>
		/// Runs the callback handed to Init, if any.
		/// </summary>
		public override void OnClose()
		{
			if (_closeAction != null)
			{
				_closeAction();
			}
		}

		public virtual void Init(GetBattleInfo.Result bi, bool animate = false, Action closeAction = null)
		{
			_animate = animate;
			_closeAction = closeAction;
			_bi = bi;
			var user = Models.user;
			// The attacker must be a UserProfile, or the cast throws InvalidCastException.
			var playerIsAttacker = ((UserProfile) _bi.attacker).userID == user.userID;
			// && binds tighter than ||, so the player wins when winner is "attacker" and they
			// attacked, or "defender" and they defended. Any other value, such as "none", counts
			// as a loss.
			var playerIsWinner = playerIsAttacker && _bi.winner == "attacker" || !playerIsAttacker && _bi.winner == "defender";
			bgLostOverlay.SetActive(!playerIsWinner);

			resultText.text = GetResultText(_bi, playerIsAttacker, playerIsWinner);
			victory.SetActive(playerIsWinner);
			victorySmall.SetActive(playerIsWinner);
			// Sound objects are enabled only for an animated opening.
			victorySound.SetActive(playerIsWinner && animate);
			defeat.SetActive(!playerIsWinner);
			defeatSmall.SetActive(!playerIsWinner);
			defeatSound.SetActive(!playerIsWinner && animate);
			// The count always comes from the attacker's medEvac, and the text is shown only to
			// the attacker when that count is above zero.
			medEvacResult.text = Models.i18n.Get("battle.result.medEvac.text", "num", _bi.battle.attacker.medEvac.ToString("N0").Color(BraretiaColor.BLUE));

			medEvacResult.gameObject.SetActive(playerIsAttacker && _bi.battle.attacker.medEvac > 0);

			myLogo.SetData(user, !animate);
			myName.text = user.name;
			myRank.text = user.rank.ToString("N0");
			myGroupInfo.text = Models.user.hasGroup ? UserHelpers.GroupText(Models.user) : Models.i18n.Get("profile.noGroup");
			myGroupRank.text = Models.user.hasGroup ? Models.i18n.Get("group.rank." + user.groupRank) : string.Empty;

			// The catalog for the player's role gives the order of the RemainingUnit slots.
			var unit = playerIsAttacker ? Models.con.battleUnits : Models.con.defenseUnits;
			var startUnits = playerIsAttacker ? _bi.battle.attacker.startUnits : _bi.battle.defender.startUnits;
			var endUnits = playerIsAttacker ? _bi.battle.attacker.endUnits : _bi.battle.defender.endUnits;

			// Totals are summed over unit types. With start {a:10, b:5} and end {a:4}, start is
			// 15, end is 4 and lost shows 11. The start figure is blue because end is above zero;
			// with end 0 it turns red.
			var numStartUnits = startUnits.Sum(x => x.Value);
			var numEndUnits = endUnits.Sum(x => x.Value);

			var numLost = (numStartUnits - numEndUnits).ToString("N0");
			var colorStartUnits = numEndUnits > 0 ? BraretiaColor.BLUE : BraretiaColor.RED;

			myUnits.text = Models.i18n.Get("battle.result.losses.text", "lost", numLost.Color(BraretiaColor.RED), "start", numStartUnits.ToString("N0").Color(colorStartUnits));

			var opponent = playerIsAttacker ? _bi.defender : _bi.attacker;
			opponent.Accept(this);

			var unitOpponent = playerIsAttacker ? Models.con.defenseUnits : Models.con.battleUnits;
			var startUnitsOpponent = playerIsAttacker ? _bi.battle.defender.startUnits : _bi.battle.attacker.startUnits;
			var endUnitsOpponent = playerIsAttacker ? _bi.battle.defender.endUnits : _bi.battle.attacker.endUnits;

			numStartUnits = startUnitsOpponent.Sum(x => x.Value);
			numEndUnits = endUnitsOpponent.Sum(x => x.Value);

			numLost = (numStartUnits - numEndUnits).ToString("N0");
			colorStartUnits = numEndUnits > 0 ? BraretiaColor.BLUE : BraretiaColor.RED;

			opponentUnits.text = Models.i18n.Get("battle.result.losses.text", "lost", numLost.Color(BraretiaColor.RED), "start", numStartUnits.ToString("N0").Color(colorStartUnits));


			PrepareUnitsDisplay(myRemainingUnits, startUnits, endUnits, unit);
			PrepareUnitsDisplay(opponentRemainingUnits, startUnitsOpponent, endUnitsOpponent, unitOpponent);

			// Rewards
			var lootDoubled = playerIsWinner && bi.lootDoubled;
			var loot = playerIsAttacker ? _bi.battle.attacker.loot : _bi.battle.defender.loot;
			var rankPointsNum = playerIsAttacker ? _bi.battle.attacker.rankPoints : _bi.battle.defender.rankPoints;
			// Loot is shown doubled only when the player won and the result carries lootDoubled.
			SetLoot(lootDoubled ? loot * 2 : loot, rankPointsNum);

			// Revenge is offered only to the losing defender of a duel that has no revengeID yet,
			// while the server time is at most revengeSeconds past dtEnd. With dtEnd T and
			// revengeSeconds 3600, the button shows until T+3600 s.
			var revengePossible = bi.IsDuel() && !playerIsWinner && !playerIsAttacker && _bi.revengeID == 0 && _bi.dtEnd.AddSeconds(Models.con.game.revengeSeconds) >= App.ServerNow;
			startRevenge.SetActive(revengePossible);

			// The ad is offered only outside the intro, on an animated opening, after a win with
			// non-empty loot that is not yet doubled, when the loot is <= the town's free storage
			// (maxWares minus wares) and a DoubleLoot video is available.
			var adsPossible = !_introRunning && !lootDoubled && animate && playerIsWinner && !loot.IsEmpty && loot <= Models.town.maxWares - Models.town.wares && VideoReward.IsAvailable(VideoReward.Type.DoubleLoot);

			adsContainer.SetActive(lootDoubled || adsPossible);
			adsAlreadyGranted.SetActive(lootDoubled);
			adsButton.SetActive(adsPossible);

			if (adsPossible)
			{
				// Old listeners are removed so that repeated Init calls do not stack handlers.
				adsButton.onClick.RemoveAllListeners();
				// The callback redraws with the new result and animate false, which makes
				// adsPossible false, so the ad button is not offered again.
				adsButton.onClick.AddListener(() => VideoReward.PlayForDoubleLoot(adsButton, battleID, (result) => { Init(result.battle, animate: false, closeAction: closeAction); }));
			}

			// The container is reset to x 0 on every Init, so a shift from an earlier call does
			// not carry over.
			var currentPosition = resourcesContainer.localPosition;
			currentPosition.x = 0;
			resourcesContainer.localPosition = currentPosition;

			// The container is shifted left by 150 only when a revenge, doubled-loot or ad element
			// shows, every loot slot is in use and rank points are non-zero.
			if (!revengePossible && !bi.lootDoubled && !adsPossible)
			{
				return;
			}

			if (!loot.EverythingInUse || rankPointsNum == 0)
			{
				return;
			}

			currentPosition.x = -150f;
			resourcesContainer.localPosition = currentPosition;
		}

		/// <summary>
		/// Sector kinds are tested in a fixed order and the first match wins. Group war, duel and
		/// revenge also split by role, and a revenge defender reuses the duel defense keys. A
		/// defended, lost duel gives "battle.result.defenseLose.text".
		/// </summary>
		private string GetResultText(GetBattleInfo.Result bi, bool playerIsAttacker, bool playerIsWinner)
		{
			string stateKey;
			if (bi.IsGroupWar())
			{
				if (playerIsAttacker)
					stateKey = playerIsWinner ? "groupWarWin" : "groupWarLose";
				else
					stateKey = playerIsWinner ? "groupWarDefenseWin" : "groupWarDefenseLose";
			}
			else if (bi.IsDuel())
			{
				if (playerIsAttacker)
					stateKey = playerIsWinner ? "duelWin" : "duelLose";
				else
					stateKey = playerIsWinner ? "defenseWin" : "defenseLose";
			}
			else if (bi.IsRevenge())
			{
				if (playerIsAttacker)
					stateKey = playerIsWinner ? "revengeWin" : "revengeLose";
				else
					stateKey = playerIsWinner ? "defenseWin" : "defenseLose";
			}
			else if (bi.IsTown())
				stateKey = playerIsWinner ? "win" : "lose";
			else if (bi.IsChallenge())
				stateKey = playerIsWinner ? "challengeWin" : "challengeLose";
			else if (bi.IsOutpost())
				stateKey = playerIsWinner ? "outpostWin" : "outpostLose";
			else if (bi.IsTransport())
				stateKey = playerIsWinner ? "transportWin" : "transportLose";
			else if (bi.IsHalloweenBoss())
				stateKey = playerIsWinner ? "halloweenWin" : "halloweenLose";
			else if (bi.IsXmasBoss())
				stateKey = playerIsWinner ? "xmasWin" : "xmasLose";
			else if (bi.IsEasterBoss())
				stateKey = playerIsWinner ? "easterWin" : "easterLose";
			else
			{
				// An unknown sector falls back to the generic keys and logs an error.
				stateKey = playerIsWinner ? "genericWin" : "genericLose";
				Debug.LogError("GetResultText() failed - sectorID = " + bi.sectorID + ", playerIsAttacker = " + playerIsAttacker + ", playerIsWinner = " + playerIsWinner);
			}

			return Models.i18n.Get("battle.result." + stateKey + ".text");
		}

		/// <summary>
		/// Slot i shows sort[i].type, so sort needs at least rus.Length entries. A type that is
		/// missing from startUnits reads as 0 and hides the slot. A type missing from endUnits
		/// gives end 0, meaning all of those units were lost.
		/// </summary>
		private void PrepareUnitsDisplay(RemainingUnit[] rus, Dictionary<string, int> startUnits, Dictionary<string, int> endUnits, Constants.Unit[] sort)
		{
			for (var i = 0; i < rus.Length; i++)
			{
				var type = sort[i].type;
				startUnits.TryGetValue(type, out var start);
				rus[i].SetActive(start > 0);
				if (start == 0)
				{
					continue;
				}

				endUnits.TryGetValue(type, out var end);
				rus[i].SetData(type, start, end);
			}
		}

		/// <summary>
		/// Every display gets its value set, but it is hidden when the amount is zero.
		/// </summary>
		private void SetLoot(Ware loot, int rankPointsNum)
		{
			money.SetActive(loot.money != 0);
			money.SetValue(loot.money);
			silver.SetActive(loot.silver != 0);
			silver.SetValue(loot.silver);
			cloth.SetActive(loot.cloth != 0);
			cloth.SetValue(loot.cloth);
			amber.SetActive(loot.amber != 0);
			amber.SetValue(loot.amber);
			iron.SetActive(loot.iron != 0);
			iron.SetValue(loot.iron);
			rankPoints.SetActive(rankPointsNum != 0);
			rankPoints.SetValue(rankPointsNum);
		}

		#region Actions

		public void OnPlayClick()
		{
			Sound.BUTTON.Play();

			// The callback reopens this report outside the window history and calls Init with its
			// defaults, so it has no animation and no close action.
			Transitions.InstantTo(Controllers.battle.GetBattlePlay(_bi), () => { Fullscreen.ShowIgnoringHistory<BattleReport>((p) => { p.Init(_bi); }); });
		}

		public void OnStartRevengeClick()
		{
			Sound.BUTTON.Play();

			// The revenge page opens and this window hides only after the opponent request
			// returns.
			new GetRevengeOpponent(_bi.battleID).Run((result) =>
			{
				Window.Show<RevengeDetailsPage>((p) => { p.UpdateData(result.revenge); });
				Hide();
			});
		}

		#endregion

		#region Intro

		/// <summary>
		/// Store the flag before Init, because Init reads it to decide whether to offer the ad.
		/// </summary>
		public void PrepareForIntro(bool introRunning)
		{
			_introRunning = introRunning;
			introMask.SetActive(_introRunning);
		}

		/// <summary>
		/// Does nothing outside the intro. During the intro it reveals the continue box.
		/// </summary>
		public void OnReportAnimationEnd()
		{
			if (!_introRunning)
			{
				return;
			}

			introBox.SetActive(true);
		}

		public void OnIntroContinueClick()
		{
			// The window is closed before the intro moves on.
			OnCloseClick();

			Controllers.intro.Continue();
		}

		#endregion

		#region Visitors

		/// <summary>
		/// The fields are turned back on because an earlier NPC visit on this same window may have
		/// hidden them.
		/// </summary>
		public void Visit(IUserProfile profile)
		{
			opponentRank.SetActive(true);
			opponentGroupInfo.SetActive(true);
			opponentGroupRank.SetActive(true);
			opponentLogo.SetData(profile, !_animate);
			opponentName.text = profile.name;
			opponentRank.text = profile.rank.ToString("N0");
			opponentGroupInfo.text = UserHelpers.GroupText(profile);
			opponentGroupRank.text = profile.group != null ? Models.i18n.Get("group.rank." + profile.groupRank) : string.Empty;
		}

		/// <summary>
		/// The rank and group fields are hidden, and the logo always gets true as its second
		/// argument, whatever the animation mode.
		/// </summary>
		public void Visit(INpcProfile profile)
		{
			opponentRank.SetActive(false);
			opponentGroupRank.SetActive(false);
			opponentGroupInfo.SetActive(false);
			opponentLogo.SetData(profile, true);
			opponentName.text = profile.name;
		}

		/// <summary>
		/// Group and admin profiles leave the opponent column as it was.
		/// </summary>
		public void Visit(IGroupProfile profile)
		{
		}

		public void Visit(IAdminProfile profile)
		{
		}

		#endregion
	}
}
