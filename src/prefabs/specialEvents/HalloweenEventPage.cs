/*
 * Halloween event page. It tracks three collectibles, bats, pumpkins and spiders, each with its
 * own progress text and claim button. Init runs only from User.Changed while the page is enabled.
 * It writes a description naming the three needed counts in green. Each progress text turns green
 * once its target is reached, and the matching claim button becomes clickable. Indicator images
 * named by an avatar item id are shown only when the user owns that avatar item. Each claim button
 * runs ClaimHalloweenReward with its own reward key.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.specialEvents
{
    public class HalloweenEventPage : Page
    {
        public Text description;
        public Text batsProgress;
        public Button batClaimReward;
        public Text pumpkinsProgress;
        public Button pumpkinClaimReward;
        public Text spidersProgress;
        public Button spiderClaimReward;
        public Image[] avatarItemEarnedIndicators;

        public override string GetTitle()
        {
            return Models.i18n.Get("HalloweenEvent.pageTitle");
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
            Init(Models.user.halloweenEvent);
        }

        private void Init(User.HalloweenEvent halloweenData)
        {
            // A null event returns early and leaves the previous display in place.
            if (halloweenData == null) return;

            // The three needed counts are inserted into the description, each coloured green.
            description.text = Models.i18n.Get("HalloweenEvent.description", 
                "bats", Models.i18n.Get("HalloweenEvent.bats.number.pl", "num", halloweenData.batsNeeded).Color(BraretiaColor.GREEN),
                "pumpkins", Models.i18n.Get("HalloweenEvent.pumpkins.number.pl", "num", halloweenData.pumpkinsNeeded).Color(BraretiaColor.GREEN),
                "spiders", Models.i18n.Get("HalloweenEvent.spiders.number.pl", "num", halloweenData.spidersNeeded).Color(BraretiaColor.GREEN)
            );

            // For example, 1250 bats of 2000 gives "1,250 / 2,000" under an English culture. The
            // same variable is reused for pumpkins and spiders.
            string progress = halloweenData.bats.ToString("N0") + " / " + halloweenData.batsNeeded.ToString("N0");
            // Bold, and green once the target is reached; otherwise white.
            batsProgress.text = progress.Bold()
                                     .Color(halloweenData.bats >= halloweenData.batsNeeded ? BraretiaColor.GREEN : BraretiaColor.WHITE);
            
            // Claiming stays disabled until the count meets its target.
            batClaimReward.interactable = halloweenData.bats >= halloweenData.batsNeeded;
            
            progress = halloweenData.pumpkins.ToString("N0") + " / " + halloweenData.pumpkinsNeeded.ToString("N0");
            pumpkinsProgress.text = progress.Bold()
                                     .Color(halloweenData.pumpkins >= halloweenData.pumpkinsNeeded ? BraretiaColor.GREEN : BraretiaColor.WHITE);
            
            pumpkinClaimReward.interactable = halloweenData.pumpkins >= halloweenData.pumpkinsNeeded;
            
            progress = halloweenData.spiders.ToString("N0") + " / " + halloweenData.spidersNeeded.ToString("N0");
            spidersProgress.text = progress.Bold()
                                     .Color(halloweenData.spiders >= halloweenData.spidersNeeded ? BraretiaColor.GREEN : BraretiaColor.WHITE);

            spiderClaimReward.interactable = halloweenData.spiders >= halloweenData.spidersNeeded;

            foreach (Image earnedIndicator in avatarItemEarnedIndicators)
            {
                // Indicators whose object name is not an integer are skipped.
                if (!int.TryParse(earnedIndicator.name, out int avatarItemId)) continue;
                // The image object is shown only when the user's avatar items contain that id.
                earnedIndicator.gameObject.SetActive(Models.user.avatarItems.ContainsKey(avatarItemId));
            }
        }

        public void OnClaimBatRewardClick()
        {
            // Each button passes its own reward key and disables through its own ActionButton.
            new ClaimHalloweenReward(new ActionButton(batClaimReward), "halloweenBat").Run();
        }

        public void OnClaimPumpkinRewardClick()
        {
            new ClaimHalloweenReward(new ActionButton(pumpkinClaimReward), "halloweenPumpkin").Run();
        }

        public void OnClaimSpiderRewardClick()
        {
            new ClaimHalloweenReward(new ActionButton(spiderClaimReward), "halloweenSpider").Run();
        }
    }
}
