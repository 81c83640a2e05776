/*
 * A fullscreen window that shows the daily reward calendar and lets the player claim today's
 * reward. OnEnable hides the window when no reward is available. Otherwise it fills a pooled list
 * of reward items from the user's offset, titles the page with the current server month, and
 * previews the reward at the user's index. Items can call SetData to preview other rewards. The
 * claim button is shown only while the current reward is being previewed, and the back button
 * returns to it. A successful claim shows the reward in an animated overlay and hides the window.
 */
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using prefabs.ui.overlay.animated;
using scene.audio;
using prefabs;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;


namespace prefabs.dailyReward
{
    public class DailyRewardPage : FullscreenWindow
    {

        [SerializeField] private Text _title;
        [SerializeField] private DailyRewardItem _itemPrefab;
        [SerializeField] private Transform _itemContainer;

        [Header("Current Item")]
        [SerializeField] private Image _icon;

        [SerializeField] private Text _caption;
        [SerializeField] private Text _description;
        [SerializeField] private Button _button;
        [SerializeField] private Button _backButton;

        /// <summary>
        /// The pool reuses item objects each time the window opens. Mark, AddTo and Trim wrap each
        /// refill.
        /// </summary>
        private GOPool<DailyRewardItem> _itemPool;

        private void Awake()
        {
            _itemPool = GOPool.Create(_itemPrefab);
        }


        public void OnClaimButtonClick()
        {
            Sound.BUTTON.Play();
            new ClaimDailyReward(
                new ActionButton(_button)
            ).Run(result => {
                AnimatedOverlay.Show(result.reward);
                Hide();
            });
        }

        public void OnBackButtonClick()
        {
            Sound.BUTTON.Play();
            // Goes back from a previewed reward to the user's current reward.
            SetData(Models.con.dailyRewards[Models.user.dailyReward.index]);
        }

        public static void MaybeShow()
        {
            // While the intro runs, nothing is shown, even when a reward is available.
            if (scene.Controllers.intro.IsRunning())
                return;

            if (Models.user.dailyReward.available)
                Fullscreen.Show<DailyRewardPage>();
        }

        private void OnEnable()
        {
            var dailyReward = Models.user.dailyReward;
            if (!dailyReward.available) {
                Hide();
                return;
            }

            _title.text = Models.i18n.Get(
                "dailyReward.title",
                "month", App.ServerNow.ToString("MMMM")
            );

            _itemPool.Mark();
            // Lists rewards from offset to the end of the table. Each item gets its own index and
            // the current index to compare them.
            for (int i = dailyReward.offset; i < Models.con.dailyRewards.Length; ++i)
                _itemPool.AddTo(_itemContainer).SetData(Models.con.dailyRewards[i], i, dailyReward.index, this);
            _itemPool.Trim();

            SetData(Models.con.dailyRewards[dailyReward.index]);
        }

        public void SetData(Constants.DailyReward current)
        {
            _icon.sprite = current.sprite;
            _caption.text = current.caption;
            _description.text = current.amountFormatted;

            // True only when the reward being previewed is the one at the user's index. The claim
            // and back buttons then switch so only one of them is visible.
            var last = Models.con.dailyRewards[Models.user.dailyReward.index] == current;
            _button.interactable = last;
            _button.SetActive(last);
            _backButton.interactable = !last;
            _backButton.SetActive(!last);
        }
    }
}
