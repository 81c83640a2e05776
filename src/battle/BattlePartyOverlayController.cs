/*
 * Shows one side of a battle as a nameplate: role icon, skin, booster icons, profile name, logo
 * and rank, plus start, loss and current unit counts. Every SetData path resets the counts and
 * calls UpdateView, which writes them and passes this object to the profile's Accept so the
 * matching Visit overload fills the profile fields. The unit-based overload also subscribes to
 * each unit's AmountChanged event so the loss and current texts follow the battle. That overload
 * reads the shared booster lists, so some instance's OnEnable must have filled them first.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using models;
using prefabs;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace battle
{
    public class BattlePartyOverlayController : MonoBehaviour, IProfileView
    {
        [Header("Role")] public Sprite attackerIcon;
        public Sprite defenderIcon;
        public Image roleIcon;

        [Header("Enhancements")] public Transform boosterContainer;
        public Image skin;

        [Header("Profile")] public Logo logo;
        public Text username;
        public Image rankIcon;

        [Header("Units")] public Text start;
        public Text losses;
        public Text current;

        private static Constants.BoosterItem[] attackBoosters;
        private static Constants.BoosterItem[] defenseBoosters;

        private IProfile _profile;
        private int _start;
        private int _losses;
        private int _current;

        // Initialized
        private bool _initialized;

        /** Unity */

        void OnEnable()
        {
            // The flag is per instance while the arrays are static, so each new instance rebuilds
            // the shared arrays once, on its first enable.
            if (_initialized) return;

            // Boosters
            attackBoosters = new[]
            {
                Models.con.boosterItems["powerOffensive"],
                Models.con.boosterItems["healthOffensive"],
                Models.con.boosterItems["medEvac"],
                Models.con.boosterItems["lootBonus"]
            };
            defenseBoosters = new[]
            {
                Models.con.boosterItems["powerDefensive"],
                Models.con.boosterItems["healthDefensive"]
            };
            _initialized = true;
        }

        /** Public */

        public void SetData(User user, int startUnits)
        {
            SetData(user, startUnits, user.currentSkin);
        }

        public void SetData(IProfile profile, int startUnits, string usedSkin)
        {
            _profile = profile;
            _start = startUnits;
            _losses = 0;
            _current = _start;

            // UpdateView runs first because Visit(IUserProfile) turns the booster container on;
            // hiding it afterwards keeps boosters off in this overload for every profile kind.
            UpdateView();
            boosterContainer.gameObject.SetActive(false);
            skin.sprite = Models.con.skinItems[usedSkin].image;
        }

        public void SetData(IProfile profile, ICollection<UnitController> units, bool isAttacker,
            GetBattleInfo.BattleTeam team)
        {
            _profile = profile;
            // The start total is the sum of the amounts the units hold at call time, e.g. units of
            // 40 and 60 give 100.
            _start = units.Sum(e => e.model.amount);
            _losses = 0;
            _current = _start;
            roleIcon.sprite = isAttacker ? attackerIcon : defenderIcon;
            skin.sprite = Models.con.skinItems[team.skin].image;

            UpdateView();
            foreach (var unit in units)
                unit.model.AmountChanged += delegate(object sender, UnitModel.UnitModelAmountEvent e)
                {
                    // Each delta is added to the losses and current is recomputed from the start,
                    // so with start 100 and deltas of 10 then 5 the plate shows 15 lost and 85
                    // current.
                    _losses += e.GetDelta();
                    _current = _start - _losses;
                    losses.text = _losses.ToString();
                    current.text = _current.ToString();
                };

            // Boosters
            var boosters = isAttacker ? attackBoosters : defenseBoosters;
            var it = 0;
            // Attackers use four slots and defenders two; boosters the team holds are drawn in
            // plain white and the rest dimmed with WHITE_A64.
            foreach (var boosterItem in boosters)
            {
                // The container needs at least as many children as the chosen list has items,
                // since GetChild is called with a rising index.
                var child = boosterContainer.GetChild(it++);
                var boosterImage = child.GetComponent<Image>();
                boosterImage.sprite = boosterItem.icon;
                boosterImage.color = team.boosters.Contains(boosterItem.type)
                    ? BraretiaColor.WHITE
                    : BraretiaColor.WHITE_A64;
                child.SetActive();
            }

            // Children past the used slots are hidden, so a defender plate shows only two icons
            // even if the container has more.
            while (it < boosterContainer.childCount)
                boosterContainer.GetChild(it++).gameObject.SetActive(false);
        }

        /** Private */

        private void UpdateView()
        {
            start.text = _start.ToString();
            losses.text = _losses.ToString();
            current.text = _current.ToString();
            _profile.Accept(this);
        }

        /** IProfileView */

        public void Visit(IUserProfile profile)
        {
            username.text = profile.name;
            logo.SetData(profile, true);
            rankIcon.SetActive();
            rankIcon.sprite = UserHelpers.RankIcon(profile);
            boosterContainer.SetActive();
        }

        public void Visit(INpcProfile profile)
        {
            username.text = profile.name;
            logo.SetData(profile, true);
            rankIcon.SetActive(false);
            boosterContainer.SetActive(false);
        }

        /// <summary>
        /// Group and admin profiles change nothing, so username, logo and rank keep whatever the
        /// plate showed before.
        /// </summary>
        public void Visit(IGroupProfile profile)
        {
        }

        public void Visit(IAdminProfile profile)
        {
        }
    }
}
