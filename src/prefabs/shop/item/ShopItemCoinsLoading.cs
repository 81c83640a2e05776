/*
 * Shows a loading overlay for three seconds of server time and then hides it. Calling Show again
 * cancels the pending hide and starts a new three-second wait.
 */
using drataVio;
using drataVio.core;
using UnityEngine;

namespace prefabs.shop.item
{
	public class ShopItemCoinsLoading : MonoBehaviour
	{
		private const float TIME = 3.0f;

		private TimerController.Timer _timer;

		private void OnDestroy()
		{
			if (_timer != null)
			{
				TimerController.DeregisterTimer(_timer);
				_timer = null;
			}
		}

		public void Show()
		{
			if (_timer != null)
			{
				TimerController.DeregisterTimer(_timer);
				_timer = null;
			}

			_timer = TimerController.RegisterTimer(App.ServerNow.AddSeconds(ShopItemCoinsLoading.TIME), OnTimeDone);
			gameObject.SetActive(true);
		}

		private void OnTimeDone()
		{
			gameObject.SetActive(false);
		}
	}
}
