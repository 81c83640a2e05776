/*
 * Easter event page. While enabled, each User.Changed event redraws the egg progress bar and text
 * and the description. It enables the claim button once enough eggs are collected.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using models;
using UnityEngine.UI;

namespace prefabs.specialEvents
{
    public class EasterEventPage : Page
    {
        public Text description;
        public Slider progress;
        public Text progressText;
        public Button claimReward;

        public override string GetTitle()
        {
            return Models.i18n.Get("easterEvent.pageTitle");
        }

        private void OnEnable()
        {
            User.Changed += OnUserChanged;
        }

        private void OnDisable()
        {
            User.Changed -= OnUserChanged;
        }

        private void OnUserChanged()
        {
            Init(Models.user.easterEvent);
        }

        public void Init(User.EasterEvent easterData)
        {
            // A null event returns early and leaves the previous display in place.
            if (easterData == null) return;
            
            progress.maxValue = easterData.eggsNeeded;
            progress.value = easterData.eggs;
            progressText.text = easterData.eggs + " / " + easterData.eggsNeeded;
            
            // The needed egg count is inserted into the description in blue.
            description.text = Models.i18n.Get("easterEvent.description",
                "eggs", Models.i18n.Get("easterEvent.token.number.pl", "num", easterData.eggsNeeded).Color(BraretiaColor.BLUE)
            );

            // For example, 12 eggs of 12 needed enables claiming; 11 of 12 does not.
            claimReward.interactable = easterData.eggs >= easterData.eggsNeeded;
        }

        public void OnClaimRewardClick()
        {
            // Claims the reward under the key "easterEggs".
            new ClaimEasterReward(new ActionButton(claimReward), "easterEggs").Run();
        }
    }
}
