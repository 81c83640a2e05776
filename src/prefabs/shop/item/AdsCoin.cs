/*
 * Shop entry that plays a rewarded video for coins. The button starts VideoReward.PlayForCoin, and
 * the amount label is rewritten from Models.con whenever Constants raises Changed. Refresh shows
 * the entry only while a coin video is available.
 */
using core.unityAds;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.item
{
	public class AdsCoin : MonoBehaviour
	{
		[SerializeField] private Button _button;
		[SerializeField] private Text _amount;

		void Awake()
		{
			_button.onClick.AddListener(()=>VideoReward.PlayForCoin(_button, () => { }));
			Constants.Changed += OnConstantsChanged;
		}

		void OnDestroy()
		{
			// Removing the handler keeps the static event from calling into a destroyed entry.
			Constants.Changed -= OnConstantsChanged;
		}

		private void OnConstantsChanged()
		{
			_amount.text = Models.con.game.videoRewardCoins.ToString("N0") + " " + Models.i18n.Get("coin");
		}

		public void Refresh()
		{
			gameObject.SetActive(VideoReward.IsAvailable(VideoReward.Type.Coin));
		}
	}
}
