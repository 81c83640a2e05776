/*
 * Fills one achievement card from a configured achievement and the user's progress record, if
 * there is one. The title and description use the current stage, while the score text and reward
 * use the next stage. The progress bar shows progress within the current stage and is full at the
 * last stage. SetActive shows or hides the card's content.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;
using static drataVio.models.Constants;
using static drataVio.models.User;

namespace prefabs.profile {
    public class AchievementEntity : MonoBehaviour {
        public GameObject _content;

        public Image _imgAchievement;
        public Text _textTitle, _textDate;
        public Text _textDescription;

        public GameObject _rewardContainer;
        public Image _imgReward;
        public Text _textRewardVal, _textRewardScore;

        public Slider _progress;
        public Text _textProgress;

        public void SetData(Achievement conAcv) {
            _imgAchievement.sprite = conAcv.GetIcon();

            int reward;
            UserAchievement userAcv;
            // With no user record, the achievement is treated as stage 0 with no progress and no
            // date.
            if (Models.user.achievements.TryGetValue(conAcv.acvID, out userAcv)) {
                _textDate.text = userAcv.dtDone.HasValue ? userAcv.dtDone.Value.ToLocalTime().ToString("d") : string.Empty;
                _textTitle.text = conAcv.GetTitle(userAcv.stage);
                _textDescription.text = conAcv.GetDescription(userAcv.stage);
                _textRewardScore.text = conAcv.GetScoreText(userAcv.stage + 1); // note progress + 1 cause don't want 0 for current to next
                reward = conAcv.GetReward(userAcv.stage + 1);                   // note progress + 1 cause don't want 0 for current to next

                // At the last stage the bar is full and the text shows only that stage's
                // requirement.
                if (userAcv.stage == conAcv.maxStage) {
                    _progress.maxValue = 1;
                    _progress.value = 1;
                    _textProgress.text = conAcv.GetRequired(userAcv.stage).ToString("N0");
                } else {
                    // Worked case: stage 2, GetRequired(1)=10, GetRequired(2)=50, progress 30
                    // gives bar value 20, max 50 and the text "30 / 50".
                    _progress.maxValue = conAcv.GetRequired(userAcv.stage);
                    _progress.value = userAcv.progress - conAcv.GetRequired(userAcv.stage - 1);
                    _textProgress.text = userAcv.progress.ToString("N0") + " / " + conAcv.GetRequired(userAcv.stage).ToString("N0");
                }
            } else {
                _textDate.text = string.Empty;
                _textTitle.text = conAcv.GetTitle(0);
                _textDescription.text = conAcv.GetDescription(0);
                _textRewardScore.text = conAcv.GetScoreText(1);                 // note progress + 1 cause don't want 0 for current to next
                reward = conAcv.GetReward(1);                                   // note progress + 1 cause don't want 0 for current to next

                // The bar max of 1 with value 0 keeps the bar empty.
                _progress.maxValue = 1;
                _progress.value = 0;
                _textProgress.text = "0 / " + conAcv.GetRequired(1).ToString("N0");
            }

            // The reward box is hidden when the next-stage reward is 0 or less.
            if (reward > 0) {
                _textRewardVal.text = reward.ToString("N0");
                _rewardContainer.SetActive(true);
            } else {
                _rewardContainer.SetActive(false);
            }
        }

        public void SetActive(bool active) {
            _content.SetActive(active);
        }

    }
}
