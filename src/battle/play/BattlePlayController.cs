/*
 * Replays a recorded battle between an attacking and a defending party, driving unit placement,
 * camera cuts and the battle HUD. SetData starts each replay: it replaces the private promise
 * timer ticked in Update, seeds the camera choice from the battle ID, places both parties at their
 * recorded positions and runs the nested BattlePlay. BattlePlay converts each recorded turn into
 * shots, orders them by which unit types kill and die, and pairs each shot with the reply between
 * the same two types. After the shots it waits until the server has decided the battle and lets
 * survivors cheer, and the controller opens the report or goes back. Report events for the same
 * battle refresh the stored info that this wait polls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using battle.visualization;
using Cinemachine;
using Facebook.Unity;
using drataVio;
using drataVio.core.actions;
using drataVio.core.serverEvent;
using drataVio.models;
using drataVio.models.profiles;
using prefabs;
using RSG;
using RSG.Promises;
using scene;
using scene.audio;
using scene.transitions;
using scene.ui;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = System.Random;

namespace battle.play
{
    public class BattlePlayController : MonoBehaviour
    {
        #region Member variables

        /// <summary>
        /// Animator parameters of the state-driven camera. CAM_MODE is 0 after a reset, -1 for the
        /// cheer shot, 1 for a final blow, and otherwise a random focus-camera index.
        /// </summary>
        private const string CAM_MODE = "cameraMode";
        private const string CAM_FOCUS = "isFocussing";

        public ABattleController battleController;

        [Header("Positions")]
        public PlayPositionController[] actionPositions;

        [Header("Camera")]
        public CinemachineStateDrivenCamera cmStateCam;
        public CinemachineVirtualCamera[] cmFocusCams;
        public CinemachineVirtualCamera cmCheerCam;

        /// <summary>
        /// Advances only in Update. SetData replaces it, so waits created on an earlier timer stop
        /// advancing.
        /// </summary>
        private PromiseTimer _promiseTimer = new PromiseTimer();
        /// <summary>
        /// Seeded from the battle ID in SetData, so replaying the same battle picks the same
        /// sequence of focus cameras.
        /// </summary>
        private Random _random;

        private GetBattleInfo.Result _bi;
        private bool _isAttacker;
        private bool _isLiveBattle;

        private Promise _cmPromise;
        /// <summary>
        /// Last focus camera, opponent and player position. SetCamera uses them to keep the current
        /// shot while the same position keeps fighting the same opponent.
        /// </summary>
        private int _cmLastCamIndex;
        private UnitController _cmLastOpponent;
        private int _cmLastPosition;

        private bool _isBattleSoundActive;

        #endregion

        #region Properties

        public BattlePlayHud PlayUi { get { return UiController.battlePlay; } }

        #endregion

        #region MonoBehaviour

        void Awake()
        {
            for (int i = 0; i < actionPositions.Length; i++)
            {
                actionPositions[i].SetData(new Constants.UnitPosition { effectValue = 0, position = i });
            }
        }

        void OnEnable()
        {
            EnableBattleSound(true);

            BattleReportEvent.On += OnBattleReportEvent;
        }

        void OnDisable()
        {
            EnableBattleSound(false);

            ResetCamera();
            Time.timeScale = 1;

            BattleReportEvent.On -= OnBattleReportEvent;
        }

        void Update()
        {
            _promiseTimer.Update(Time.deltaTime);
        }

        #endregion

        #region Callback

        private void OnBattleReportEvent(BattleReportEvent e)
        {
            // Reports for other battles are ignored. For this battle the stored info is refreshed,
            // and WaitForBattleEnd polls that info.
            if (_bi.battleID != e.battle.battleID)
                return;

            _bi = e.battle;

            // The skip button appears only for a live battle and not while the intro runs; it
            // opens the report directly.
            if (!_isLiveBattle || Controllers.intro.IsRunning())
                return;

            PlayUi.EnableSkipButton(ShowBattleReport);
        }

        #endregion

        #region Private methods

        private void EnableBattleSound(bool enable)
        {
            if (enable && !_isBattleSoundActive)
            {
                scene.audio.MusicTrack.BATTLE.Play();
                scene.audio.AmbientSound.BATTLE.Play();
                _isBattleSoundActive = enable;
            }
            else if (!enable && _isBattleSoundActive)
            {
                scene.audio.MusicTrack.DEFAULT.Play();
                scene.audio.AmbientSound.DEFAULT.Play();
                _isBattleSoundActive = false;
            }
        }

        #endregion

        #region Public methods

        public void SetData(GetBattleInfo.Result bi)
        {
            RandomizeState.ResetCounter();

            _promiseTimer = new PromiseTimer();

            _bi = bi;

            _random = new Random(_bi.battleID);

            _cmLastCamIndex = 0;

            // The viewer is the attacker when the attacker's user ID is the logged-in user's, and
            // this decides which side is OWN.
            _isAttacker = ((IUserProfile) _bi.attacker).userID == Models.user.userID;
            // Live means the server has not decided yet: no winner ("none") or an end time still
            // ahead.
            _isLiveBattle = _bi.winner == "none" || _bi.dtEnd > App.ServerNow;

            // Units are placed before the overlay because SetupOverlayUi passes the controller's
            // unit lists to the HUD.
            SetupAttacker();
            SetupDefender();
            SetupOverlayUi();

            new BattlePlay(this, _bi.battle.turns)
                .Run()
                .Then(OnFinishBattlePlay)
                .Catch(ex =>
                {
                    if (ex is PromiseCancelledException)
                        return;

                    Dialog.Error(Models.i18n.Get("battleTimedOut"), () =>
                    {
                        _isLiveBattle = false;
                        Transitions.BackInstant();
                    });
                })
                .Done();
        }

        #endregion

        #region Setup

        private void SetUI(UnitModel player, UnitModel opponent)
        {
            PlayUi.Show(player, opponent);
        }

        /// <summary>
        /// Creates a unit for each recorded attacker start unit (type and amount) and places it at
        /// the position the data gives for that type. It is then parked at the waiting spot until
        /// its shots play.
        /// </summary>
        private void SetupAttacker()
        {
            BattlePartyType partyType = _isAttacker ? BattlePartyType.OWN : BattlePartyType.OPPONENT;
            ABattleController.UnitPrefabType prefabType = battleController.GetUnitPrefabType(_bi.attacker);

            foreach (KeyValuePair<string, int> unit in _bi.battle.attacker.startUnits)
            {
                UnitModel uModel = new UnitModel(partyType, unit.Key, unit.Value);
                PlayPositionController posCon = actionPositions[_bi.battle.attacker.positions[uModel.type]];

                UnitController uController = battleController.PlaceBattleUnit(prefabType, uModel, posCon);
                uController.WarpTo(battleController.waitingPosition.transform.position);

                uController.animator.SetInteger("battleID", _bi.battleID);
            }
        }

        private void SetupDefender()
        {
            BattlePartyType partyType = _isAttacker ? BattlePartyType.OPPONENT : BattlePartyType.OWN;
            ABattleController.UnitPrefabType prefabType = battleController.GetUnitPrefabType(_bi.defender);

            // For a user defender, an existing defense unit is kept only if its start amount and
            // position match the recorded data. A type missing from startUnits gets amount -1, and
            // one without a positive amount or a position gets position -1, so such units never
            // match and are removed. Example: a unit with startAmount 5 at position 2 stays only
            // if the data says 5 and position 2.
            if (_bi.defender is IUserProfile)
            {
                List<UnitController> removeList = new List<UnitController>();

                foreach (var n in battleController.defenseUnits)
                {
                    int newAmount = _bi.battle.defender.startUnits.TryGetValue(n.model.type, out int newAmountInt) ? newAmountInt : -1;
                    int newPosition = newAmount > 0 && _bi.battle.defender.positions.TryGetValue(n.model.type, out int newPosInt) ? newPosInt : -1;

                    if (n.model.startAmount != newAmount || n.position.con.position != newPosition)
                    {
                        removeList.Add(n);
                    }
                }

                foreach (UnitController n in removeList)
                {
                    battleController.RemoveDefenseUnit(n);
                }
            }
            
            // Every recorded defender start unit is then passed to PlaceDefenseUnit and parked at
            // the waiting spot, like the attackers.
            foreach (KeyValuePair<string, int> unit in _bi.battle.defender.startUnits)
            {
                UnitModel uModel = new UnitModel(partyType, unit.Key, unit.Value);
                PlayPositionController posCon = actionPositions[_bi.battle.defender.positions[uModel.type]];

                UnitController uController = battleController.PlaceDefenseUnit(prefabType, uModel, posCon);
                uController.WarpTo(battleController.waitingPosition.transform.position);

                uController.animator.SetInteger("battleID", _bi.battleID);
            }
        }

        private void SetupOverlayUi()
        {
            PlayUi.EnableUnitFaceOff(false);
            PlayUi.DisableSkipButton();

            PlayUi.SetPlayer(_bi.attacker, battleController.battleUnits, _bi.battle.attacker);
            PlayUi.SetOpponent(_bi.defender, battleController.defenseUnits, _bi.battle.defender);
        }

        #endregion

        #region Battle Plays

        private IPromise OnFinishBattlePlay()
        {
            if (_isLiveBattle)
            {
                ShowBattleReport();
            }
            else
            {
                Transitions.BackInstant();
            }
            return Promise.Resolved();
        }

        private void ShowBattleReport()
        {
            Feedback.DiscardBattleReport(_bi.battleID);
            Transitions.BackInstant();
            Fullscreen.ShowIgnoringHistory<BattleReport>(p => p.Init(_bi, true));
        }

        public void OnCloseClick()
        {
            // Clearing the live flag first means a play chain that still finishes goes back
            // instead of opening the report.
            _isLiveBattle = false;
            ResetCamera();
            Transitions.BackInstant();
        }

        public void PrepareForIntro(bool introRunning)
        {
            PlayUi.closeButton.interactable = !introRunning;
        }

        #endregion

        #region Camera

        /// <summary>
        /// Draws again while the index equals the last one, unless there is only one camera.
        /// Example: with 3 cameras and last index 1, draws of 1 are retried until 0 or 2 comes up.
        /// The result is stored as the new last index.
        /// </summary>
        private int GetRandomCamIndex()
        {
            int x;
            do { x = _random.Next(0, cmFocusCams.Length); } while (x == _cmLastCamIndex && cmFocusCams.Length > 1);
            return _cmLastCamIndex = x;
        }

        private void SetCamera(UnitController player, UnitController opponent, bool finalBlow)
        {
            Animator anim = cmStateCam.GetComponent<Animator>();

            // Every focus camera follows and looks at the opponent, whichever camera the animator
            // shows.
            cmFocusCams.Each(vCam =>
            {
                Transform lookAt = opponent.transform;
                vCam.LookAt = lookAt;
                vCam.Follow = lookAt;
            });

            // A final blow always uses mode 1 and leaves the remembered pair unchanged.
            if (finalBlow)
            {
                anim.SetBool(CAM_FOCUS, true);
                anim.SetInteger(CAM_MODE, 1);
                return;
            }

            // Same player position and opponent as last time: the mode is kept so the shot does
            // not cut, and only that camera is retargeted if needed.
            if (player.position.con.position == _cmLastPosition && opponent == _cmLastOpponent)
            {
                CinemachineVirtualCamera cmVcam = cmFocusCams[_cmLastCamIndex];
                if (cmVcam.m_Follow != opponent.transform)
                {
                    Transform lookAt = opponent.transform;
                    cmVcam.LookAt = lookAt;
                    cmVcam.Follow = lookAt;
                }
            }
            else
            {
                int mode = GetRandomCamIndex();
                anim.SetBool(CAM_FOCUS, true);
                anim.SetInteger(CAM_MODE, mode);

                _cmLastOpponent = opponent;
                _cmLastPosition = player.position.con.position;
            }
        }

        private void SetCheerCam(UnitController player, UnitController opponent)
        {
            // Frames whichever side has more units left, or the opponent on a tie, then turns
            // focus off with mode -1.
            cmCheerCam.Follow = cmCheerCam.LookAt = (player.model.amount > opponent.model.amount ? player : opponent).transform;

            Animator anim = cmStateCam.GetComponent<Animator>();
            anim.SetBool(CAM_FOCUS, false);
            anim.SetInteger(CAM_MODE, -1);
        }

        private void ResetCamera()
        {
            Animator anim = cmStateCam.GetComponent<Animator>();
            // Jumps the animator straight to its Idle state rather than waiting for a transition,
            // then clears both parameters.
            anim.Play("Idle");
            anim.SetBool(CAM_FOCUS, false);
            anim.SetInteger(CAM_MODE, 0);
        }

        #endregion

        #region Nested classes

        private class BattlePlay
        {
            private readonly BattlePlayController _controller;
            private readonly GetBattleInfo.TurnStruct[] _turns;

            public BattlePlay(BattlePlayController controller, GetBattleInfo.TurnStruct[] turns)
            {
                _controller = controller;
                _turns = turns;
            }

            /// <summary>
            /// Per-turn ordering weights, summed by attacker type. A type that will die gains 10, a
            /// type that kills loses 1, and a type with no entry sorts at -99. In descending order,
            /// shots from doomed types play first (one kill and one death scores 9), then shots
            /// from killers, then the rest.
            /// </summary>
            private const int ACTION_WEIGHT_DIE = 10;
            private const int ACTION_WEIGHT_KILL = -1;
            private const int ACTION_WEIGHT_DEFAULT = -99;

            public IPromise Run()
            {
                _controller.ResetCamera();

                // Replays of finished battles pause 2 s before the first shot; the end wait and
                // the cheer follow the last turn.
                return _controller._promiseTimer.WaitFor(_controller._isLiveBattle ? 0f : 2f)
                    .Then(GenerateBattleTurnSequence)
                    .Then(WaitForBattleEnd)
                    .Then(MakeWinnersCheer);
            }

            #region Shooter

            /// <summary>
            /// Captures the attack now and returns a step that runs later in the sequence. Inside,
            /// the OWN unit is the player and the other the opponent for camera and HUD, whichever
            /// of them shoots.
            /// </summary>
            private Func<IPromise> Shoot(BattlePlayAttack attack)
            {
                UnitController shooter = attack.attacker;
                UnitController target = attack.defender;
                int damage = attack.damage;
                bool finalBlow = attack.finalBlow;

                return () =>
                {
                    UnitController player = shooter.model.partyType == BattlePartyType.OWN ? shooter : target;
                    UnitController opponent = target.model.partyType == BattlePartyType.OPPONENT ? target : shooter;

                    _controller.SetCamera(player, opponent, finalBlow);
                    _controller.SetUI(player.model, opponent.model);

                    return shooter.Shoot(target, damage).Then(ResetUnitPositions(player, opponent));
                };
            }

            private Func<IPromise> ResetUnitPositions(UnitController player, UnitController opponent)
            {
                return () =>
                {
                    // If either side has no units left, the camera frames the larger side and
                    // every unit with units left cheers. Otherwise both living units return to the
                    // waiting spot.
                    if (_controller.battleController.battleUnits.All(x => x.model.amount <= 0) ||
                        _controller.battleController.defenseUnits.All(x => x.model.amount <= 0))
                    {
                        _controller.SetCheerCam(player, opponent);

                        _controller.battleController.battleUnits.Concat(_controller.battleController.defenseUnits)
                            .Where(x => x.model.amount > 0)
                            .Each(x => x.Cheer());
                        return Promise.Resolved();    
                    }

                    if (!player.dead)
                        player.WarpTo(_controller.battleController.waitingPosition.transform.position);
                    
                    if (!opponent.dead)
                        opponent.WarpTo(_controller.battleController.waitingPosition.transform.position);
                    
                    return Promise.Resolved();
                };
            }

            #endregion

            #region Prioritizing

            private static void Prioritize(ref Dictionary<string, int> prioDict, string unitType, int prio)
            {
                if (prioDict.ContainsKey(unitType))
                {
                    prioDict[unitType] += prio;
                }
                else
                {
                    prioDict.Add(unitType, prio);
                }
            }

            #endregion

            #region Data helpers

            /// <summary>
            /// One shot. killStrike means it empties the defender's type, and finalBlow means it
            /// leaves the defending side with nothing. Equality compares only the two units and the
            /// damage.
            /// </summary>
            private struct BattlePlayAttack
            {
                public UnitController attacker;
                public UnitController defender;
                public int damage;
                public bool killStrike;
                public bool finalBlow;

                public static bool operator ==(BattlePlayAttack left, BattlePlayAttack right)
                {
                    return left.attacker == right.attacker && left.defender == right.defender && left.damage == right.damage;
                }

                public static bool operator !=(BattlePlayAttack left, BattlePlayAttack right)
                {
                    return left.attacker != right.attacker || left.defender != right.defender || left.damage != right.damage;
                }

                public override string ToString()
                {
                    string attackerType = attacker && attacker.model != null ? attacker.model.type : "none";
                    string defenderType = defender && defender.model != null ? defender.model.type : "none";
                    return attackerType + " -> " + defenderType + " | " + damage;
                }
            }

            /// <summary>
            /// Index of the first step that empties this step's attacker, or -1 if no step does.
            /// </summary>
            private static int GetAttackerDeathIndex(BattlePlayAttack attack, List<BattlePlayAttack> playbook)
            {
                return playbook.FindIndex(x => x.defender == attack.attacker && x.killStrike);
            }

            private static BattlePlayAttack GetCounterAttack(List<BattlePlayAttack> playbook, int startIndex, BattlePlayAttack attack, out int index)
            {
                // Finds the first step with the two unit types swapped, and accepts it only if it
                // lies strictly after startIndex. Otherwise it returns index -1 and a default
                // attack whose finalBlow is false.
                index = playbook.FindIndex(x => x.attacker.model.type == attack.defender.model.type && x.defender.model.type == attack.attacker.model.type);
                if (index > startIndex)
                {
                    return playbook[index];
                }
                
                index = -1;
                return default(BattlePlayAttack);
            }

            private BattlePlayAttack SubturnToBattlePlayAttack(
                int[] subturnData,
                UnitController[] attackerUnitsByIndex,
                UnitController[] defenderUnitsByIndex,
                ref Dictionary<string, int> monitor,
                ref Dictionary<string, int> prio
            )
            {
                // subturnData is [attacker index, defender index, damage], indexing arrays built
                // in the order of the unit lists in Models.con.
                UnitController attacker = attackerUnitsByIndex[subturnData[0]];
                UnitController defender = defenderUnitsByIndex[subturnData[1]];
                int damage = subturnData[2];
                // monitor holds remaining amounts per type for the whole battle, so damage
                // accumulates across turns; prio is new for each turn.
                monitor[defender.model.type] -= damage;

                if (monitor[defender.model.type] <= 0) // Will defender die?
                {
                    Prioritize(ref prio, attacker.model.type, ACTION_WEIGHT_KILL);
                    Prioritize(ref prio, defender.model.type, ACTION_WEIGHT_DIE);
                }

                // Example: defending types X at 3 and Y at 2. Damage 3 to X leaves X 0, so
                // killStrike is true, and finalBlow is false because the sum is 2.
                Dictionary<string, int> unitNumbers = monitor.ToDictionary(x => x.Key, x => x.Value);
                
                // Sums remaining amounts over the defending side's units; null slots are types
                // absent from this battle.
                var sum = defenderUnitsByIndex.Where(x => x != null).Sum(x => unitNumbers[x.model.type]);

                return new BattlePlayAttack
                {
                    attacker = attacker,
                    defender = defender,
                    damage = damage,
                    killStrike = unitNumbers[defender.model.type] <= 0,
                    finalBlow = sum <= 0,
                };
            }

            private IPromise GenerateBattleTurnSequence()
            {
                Constants.Unit[] battleUnits = Models.con.battleUnits;
                // Null marks a type the battle does not have, so subturn indices still resolve by
                // position in the list.
                UnitController[] battleUnitsByIndex = Array.ConvertAll(battleUnits, u => _controller.battleController.battleUnits.FirstOrDefault(v => v.model.type == u.type));
                Constants.Unit[] defenseUnits = Models.con.defenseUnits;
                UnitController[] defenseUnitsByIndex = Array.ConvertAll(defenseUnits, u => _controller.battleController.defenseUnits.FirstOrDefault(v => v.model.type == u.type));

                var monitor = battleUnitsByIndex.Concat(defenseUnitsByIndex)
                    .Where(x => x != null)
                    .ToDictionary(x => x.model.type, x => x.model.startAmount);

                var funcs = new List<Func<IPromise>>(_turns.Length);
                foreach (GetBattleInfo.TurnStruct turn in _turns)
                {
                    var prio = new Dictionary<string, int>();
                    // Zero-damage subturns are dropped. All attacks are converted here, before
                    // playback, with a turn's attacker subturns before its defender subturns, and
                    // this fixes the order in which damage reaches monitor.
                    List<BattlePlayAttack> playbook = turn.a.Where(x => x[2] > 0).Select(e=>SubturnToBattlePlayAttack(e, battleUnitsByIndex, defenseUnitsByIndex, ref monitor, ref prio)).ToList();
                    playbook.AddRange(turn.d.Where(x => x[2] > 0).Select(e=>SubturnToBattlePlayAttack(e, defenseUnitsByIndex, battleUnitsByIndex, ref monitor, ref prio)));
                    // Reordering runs when the turn's step starts, and each turn's shots finish
                    // before the next turn begins.
                    funcs.Add(() => Promise.Sequence(ReorderAttackPlays(playbook, prio)));
                }

                return Promise.Sequence(funcs).Then(() => _controller.PlayUi.EnableUnitFaceOff(false));
            }

            private List<Func<IPromise>> ReorderAttackPlays(List<BattlePlayAttack> playbook, Dictionary<string, int> prio)
            {
                // OrderByDescending is stable, so attacks of equal weight keep their order.
                playbook = playbook.OrderByDescending(x => prio.ContainsKey(x.attacker.model.type) ? prio[x.attacker.model.type] : ACTION_WEIGHT_DEFAULT).ToList();

                var funcs = new List<Func<IPromise>>(playbook.Count);

                // Indices of counterattacks already queued with their partner; the loop skips them
                // when it reaches them.
                var alreadyPlayed = new List<int>();

                for (var index = 0; index < playbook.Count; index++)
                {
                    if (alreadyPlayed.Contains(index))
                        continue;

                    var currShot = playbook[index];
                    // Index of the step that kills the current shooter; below it, the same for the
                    // counter-shooter. Each is -1 when no step kills that unit.
                    var countershotIndex1 = GetAttackerDeathIndex(currShot, playbook);
                        
                    var countershot = GetCounterAttack(playbook, Math.Min(index + 1, playbook.Count - 1), currShot, out var index2);
                    var countershotIndex2 = GetAttackerDeathIndex(countershot, playbook);

                    // A final counterattack marks its paired shot final too, so the camera treats
                    // the whole exchange as the final blow.
                    if (countershot.finalBlow)
                    {
                        currShot.finalBlow = true;
                    }

                    // True when no step kills the counter-shooter, or when the current shooter's
                    // death step (at an index above 0) comes before the counter-shooter's. Both
                    // inserts use the same index, so the later insert lands first: forwards plays
                    // the current shot before its counter, and otherwise the counter goes first.
                    bool shotCountershotForwards = countershotIndex2 == -1 || countershotIndex1 > 0 && countershotIndex1 < countershotIndex2;
                    // If either shooter is killed by a step earlier in the sorted list, the pair
                    // is inserted at that index of the list built so far instead of appended.
                    if (countershotIndex1 >= 0 && countershotIndex1 < index || countershotIndex2 >= 0 && countershotIndex2 < index)
                    {
                        // With only one death index the other is -1, so Max picks the real one;
                        // with both, the earlier is used. Examples: -1 and 3 give 3, and 2 and 5
                        // give 2.
                        var firstPlayChainIndex = countershotIndex1 == -1 || countershotIndex2 == -1
                            ? Math.Max(countershotIndex1, countershotIndex2)
                            : Math.Min(countershotIndex1, countershotIndex2);

                        if (shotCountershotForwards)
                        {
                            if (index2 >= 0)
                            {
                                funcs.Insert(firstPlayChainIndex, Shoot(countershot));
                            }
                                
                            funcs.Insert(firstPlayChainIndex, Shoot(currShot));
                        }
                        else
                        {
                            funcs.Insert(firstPlayChainIndex, Shoot(currShot));
                            if (index2 >= 0)
                            {
                                funcs.Insert(firstPlayChainIndex, Shoot(countershot));
                            }
                        }

                        if (index2 >= 0)
                            alreadyPlayed.Add(index2);
                    }
                    else
                    {
                        // No earlier death: the shot is appended, followed by its counterattack if
                        // one was found.
                        funcs.Add(Shoot(currShot));
                        if (index2 >= 0)
                        {
                            alreadyPlayed.Add(index2);
                            funcs.Add(Shoot(countershot));
                        }
                    }
                }

                return funcs;
            }

            private IPromise WaitForBattleEnd()
            {
                // Polls every tick until the refreshed info has a winner and its end time has
                // passed. After 10 s it throws, which fails the chain and reaches the error
                // handling in SetData.
                return _controller._promiseTimer.WaitUntil(td =>
                {
                    if (td.elapsedTime >= 10f)
                        throw new Exception("WaitForBattleEnd() timed out");

                    return _controller._bi.winner != "none" && _controller._bi.dtEnd <= App.ServerNow;
                });
            }

            private IPromise MakeWinnersCheer()
            {
                // Gives survivors 3.7 s to cheer before the camera returns to idle.
                return _controller._promiseTimer.WaitFor(3.7f).Then(() => { _controller.ResetCamera(); });
            }

            #endregion
        }

        #endregion
    }
}
