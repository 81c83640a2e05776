/*
 * One tile of the daily-reward strip: claimed tiles are faded with a done mark, the current tile
 * gets a border, and clicking any tile shows its config on the page.
 */
using models;
using drataVio.core;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.dailyReward
{
    public class DailyRewardItem : MonoBehaviour
    {
        #region serialized fields

        [SerializeField]
        private CanvasGroup _openContainer;

        [SerializeField]
        private Image _doneImage;

        [SerializeField]
        private Image _icon;

        [SerializeField]
        private Text _amount;

        [SerializeField]
        private Image _activeBorder;

        [SerializeField]
        private Button _button;

        #endregion

        private const float ALPHA_DEFAULT = 1f;
        private const float ALPHA_CLAIMED = .5f;

        #region public methods

        public void SetData(drataVio.models.Constants.DailyReward con, int conIndex, int currentIndex, DailyRewardPage page)
        {
            // is claimed
            var isDone = currentIndex > conIndex;
            _openContainer.alpha = isDone ? ALPHA_CLAIMED : ALPHA_DEFAULT;
            _doneImage.SetActive(isDone);

            // content
            _icon.sprite = con.sprite;
            _amount.text = con.amountFormatted;

            // Clearing first keeps a reused tile from stacking click handlers across SetData
            // calls.
            _button.onClick.RemoveAllListeners();
            _button.onClick.AddListener(() => {
                page.SetData(con);
            });

            // active border
            _activeBorder.SetActive(conIndex == currentIndex);
        }

        #endregion
    }
}
