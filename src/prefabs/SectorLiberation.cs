/*
 * Victory screen shown after a map is cleared. OnClearMapEvent copies the map statistics from the
 * event into the medal, region name, time, battle, kill and loss texts, and gives each reward item
 * the amount matching its type. Opening plays the victory sound and closing advances Feedback.
 */
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    using drataVio.core;
    using drataVio.core.serverEvent;
    using drataVio.models;
    using scene.audio;

    public class SectorLiberation : FullscreenWindow
    {
        public Image _imgMedal;
        public Text _txtRegionName;
        public Text _txtTime;
        public Text _txtBattles;
        public Text _txtKilled;
        public Text _txtLost;
        public LiberationRewardItem[] rewards;

        private void OnEnable()
        {
            Sound.VICTORY.Play();
        }

        public void OnClearMapEvent(ClearMapEvent e)
        {
            int index = e.townMapStats.iteration;
            // Iteration is capped at 20 so it stays within the map images and region names. For
            // example, 23 logs a warning and shows entry 20.
            if (index > 20)
            {
                Debug.LogWarning("SectorLiberation.OnClearMapEvent() - iteration = " + index);
                index = 20;
            }

            _imgMedal.sprite = scene.ResourceHolder.mapImagesNamed[index];
            _txtRegionName.text = Models.map.GetRegionName(index);
            _txtTime.text = Models.i18n.Get("liberation.time", "time", Utilities.FormatTime(e.townMapStats.duration));
            _txtBattles.text = Models.i18n.Get("liberation.battles", "battles", e.townMapStats.ops.ToString("N0"));
            _txtKilled.text = Models.i18n.Get("liberation.killed", "killed", e.townMapStats.killed.ToString("N0"));
            _txtLost.text = Models.i18n.Get("liberation.lost", "lost", e.townMapStats.lost.ToString("N0"));
            
            foreach (LiberationRewardItem reward in rewards)
            {
                // 'rankPoints' comes from its own field. Every other type is looked up in the
                // rewards dictionary, and a missing key yields 0, which hides that item.
                switch (reward.type)
                {
                    case "rankPoints":
                        reward.Init(e.townMapStats.rankPoints);
                        break;
                    default:
                        int value;
                        reward.Init(e.townMapStats.rewards.TryGetValue(reward.type, out value) ? value : 0);
                        break;
                }
            }
        }

        public override void OnClose()
        {
            Feedback.Next();
        }
    }
}
