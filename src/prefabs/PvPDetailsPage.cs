/*
 * Duel page for fighting another player: opponent name and group, their units, the loot on offer,
 * and ways to change the opponent. UpdateData stores a Duel and redraws; it also serves as the
 * callback for every opponent-change path, so a new duel replaces the old one in place.
 * User.Changed redraws the page, which keeps the protection hint and token count current. Changing
 * the opponent uses a free token when the user has one; otherwise it costs coins. When no token is
 * held and a rewarded video is available, an ad button replaces the normal change button.
 */
using battle;
using core.unityAds;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;
using drataVio.town;
using drataVio.tutorial;
using models;
using prefabs.profile;
using scene.audio;
using scene.transitions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace prefabs {
    public class PvPDetailsPage : Page {
        [Header("Resources")]
        public ResourceEntity money;
        public ResourceEntity silver;
        public ResourceEntity cloth;
        public ResourceEntity amber;
        public ResourceEntity iron;


        [Header("Content")]
        public ProfileUserInfo profileUser;
        public SimpleLogo groupShield;
        public Text _txtOpponentName;
        public Text PvPProtectionHint;
        public Text _txtUnitNum;
        public UnitImage[] unitImages;


        [Header("ChangeOpponent")]
        public Button btnChangeOpponent;

        public Image imageChangeOpponent;
        public Text changeOpponentButtonText;


        [Header("Video Ads")]
        public GameObject adsContainer;

        public Button adsChangeButton;
        public Button adsFreeChangeButton;


        private IUserProfileable _opponent;
        private System.Collections.Generic.Dictionary<string, int> _opponentUnits;
        private System.Collections.Generic.Dictionary<string, int> _opponentPositions;
        private Ware _loot;
        private string _skin;


        #region UnityLifetime

        private void Awake() {
            // The ads container's change button goes through the same token or coin flow as the
            // main button.
            adsChangeButton.onClick.AddListener(OnChangeOpponentClick);
        }

        void OnEnable() {
            // Adds the PvP tutorial step and shows it every time the page is enabled.
            Feedback.AddTutorialStep(Tutorial.PVPStep()).Show();
            User.Changed += OnUserChanged;
        }

        void OnDisable() {
            User.Changed -= OnUserChanged;
        }

        #endregion

        private void OnUserChanged() {
            UpdateView();
        }

        /// <summary>
        /// Used both when the page is first filled and as the result handler for every
        /// opponent-change action.
        /// </summary>
        public void UpdateData(Duel data) {
            _opponent = data.opponent;
            _opponentUnits = data.units;
            _opponentPositions = data.positions;
            _loot = data.wares;
            _skin = data.skin;
            UpdateView();
        }

        private void UpdateView() {
            // Hidden first so it disappears again once the protection item is gone.
            PvPProtectionHint.SetActive(false);
            if (Models.user.durationItems.ContainsKey("pvpProtection")) {
                
                PvPProtectionHint.text = Models.i18n.Get("pvpProtectionHintPre").Color(BraretiaColor.RED) + " " + Models.i18n.Get("pvpProtectionHint");
                PvPProtectionHint.SetActive(true);
            }
            
            
            // Opponents without a group get a single-line name and no shield.
            if (_opponent.group != null) {
                _txtOpponentName.text = Models.i18n.Get("pvp.opponent", "name", _opponent.name) + "\n" +
                                        Models.i18n.Get("group") + ": " + _opponent.group.name;
                groupShield.SetData(_opponent.group);
                groupShield.SetActive(true);
            } else {
                _txtOpponentName.text = Models.i18n.Get("pvp.opponent", "name", _opponent.name);
                groupShield.SetActive(false);
            }

            int count = UnitImage.SetAvailability(unitImages, _opponentUnits);
            _txtUnitNum.text = count.ToString("N0");

            // With no loot the resource displays keep whatever they showed before.
            if (_loot != null) {
                money.SetValue(_loot.money, true);
                silver.SetValue(_loot.silver, true);
                cloth.SetValue(_loot.cloth, true);
                amber.SetValue(_loot.amber, true);
                iron.SetValue(_loot.iron, true);
            }

            profileUser.Refesh(_opponent);

            string buttonText = Models.i18n.Get("map.change.title");
            if (Models.user.changeOpponentToken > 0) {
                // For example, 3 tokens turn the label into "title (3x)".
                buttonText = buttonText + " (" + Models.user.changeOpponentToken + "x)";
            }

            changeOpponentButtonText.text = buttonText;
            // Blue signals a free token change; gold signals a change paid with coins.
            imageChangeOpponent.color = Models.user.changeOpponentToken > 0 ? BraretiaColor.BLUE : BraretiaColor.GOLD;

            // Ads are offered only when a token is not available and a PvP-opponent video can be
            // played.
            bool showAds = Models.user.changeOpponentToken <= 0 && VideoReward.IsAvailable(VideoReward.Type.PvpOpponent);

            btnChangeOpponent.SetActive(!showAds);
            adsContainer.SetActive(showAds);

            // Clearing listeners on every redraw keeps repeated redraws from stacking several
            // video handlers on the button.
            adsFreeChangeButton.onClick.RemoveAllListeners();

            if (!showAds) {
                return;
            }

            adsFreeChangeButton.onClick.AddListener(() => {
                // A completed video delivers a new duel, which replaces the current one through
                // UpdateData.
                VideoReward.PlayForPvpOpponent(adsFreeChangeButton, (result) => { UpdateData(result.duel); });
            });
        }

        public void OnStartBattleClick() {
            Sound.BUTTON.Play();

            var battleTarget = new BattleTargetModel(
                    500,
                    _opponent,
                    _opponentUnits,
                    _opponentPositions,
                    _skin
            );
            Transitions.FadeAndPanTo(TownController.BattleStartState.Town(battleTarget));
        }

        public void OnChangeOpponentClick() {
            Sound.BUTTON.Play();

            // With tokens, the user only confirms a yes/no dialog; the token action then fetches
            // the new opponent.
            if (Models.user.changeOpponentToken > 0) {
                Dialog.YesNo(
                        Models.i18n.Get("map.change.title"),
                        Models.i18n.Get("map.changeFree.text", "tokens", Models.user.changeOpponentToken),
                        () => {
                            var action = new ChangeDuelOpponentWithToken(
                                    new ActionButton(btnChangeOpponent)
                            );
                            action.Run(delegate(GetDuelOpponent.Result result) {
                                UpdateData(result.duel);
                            });
                        }
                );
            } else {
                // Without tokens, the change is bought for duelChangeCoins after a purchase
                // confirmation, and the new duel is applied on success.
                Dialog.ConfirmBuy(
                        Models.con.game.duelChangeCoins,
                        new ChangeDuelOpponent(
                                new ActionButton(btnChangeOpponent)
                        ).SetOnSuccess(delegate(GetDuelOpponent.Result result) {
                            UpdateData(result.duel);
                        }),
                        Models.i18n.Get("map.change.title"),
                        Models.i18n.Get("map.change.text", "coins", Models.con.game.duelChangeCoins.ToString("N0"))
                );
            }
        }

        public override string GetTitle() {
            return Models.i18n.Get("duelTitle");
        }
    }
}
