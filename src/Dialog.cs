/*
 * Shows one modal dialog at a time, held as a single instance on App, and queues further requests
 * behind it. The static helpers build a Model and enqueue it. Prepare renders the head of the
 * queue into the title, message and buttons, and Show activates the object. A button click runs
 * its callback and starts the slide-out animation. When the fade-out animation ends, MaybeHide
 * hides the dialog, drops the head and shows the next queued model if there is one.
 */
using System;
using System.Collections.Generic;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using prefabs.shop;
using scene.audio;
using scene.ui;

public sealed class Dialog : MonoBehaviour
{
	/// <summary>
	/// Pending dialogs in FIFO order; the head is the one on screen and stays queued until its
	/// fade-out finishes in MaybeHide.
	/// </summary>
	private readonly Queue<Model> _models = new Queue<Model>();
	public Text title;
	public Text message;
	public Button btn1;
	public Text btn1text;
	public Button btn2;
	public Text btn2text;
	public Text coinsNum;
	public Animator bgAnimator;
	public Animator contentAnimator;

	private static Dialog GetInstance()
	{
		return App.instance.dialog;
	}

	public static void Error(string message, Action okCallback = null)
	{
		Show(Models.i18n.Get("error"), message, Models.i18n.Get("ok"), okCallback);
	}

	public static void Ok(string title, string message)
	{
		Show(title, message, Models.i18n.Get("ok"));
	}

	public static void YesNo(string title, string message, Action yesCallback = null, Action noCallback = null, Action cancelCallback = null)
	{
		Show(title, message, Models.i18n.Get("yes"), yesCallback, Models.i18n.Get("no"), noCallback, cancelCallback);
	}

	public static void Show(string title, string message, string caption1, Action callback1 = null, string caption2 = null, Action callback2 = null, Action cancelCallback = null)
	{
		var model = new Model(title, message, caption1, callback1, caption2, callback2, cancelCallback);
		// Prepare renders the queue head, not necessarily this model, so a dialog opened while
		// another is showing waits its turn.
		GetInstance().Queue(model).Prepare().Show();
	}

	public static void ConfirmBuy<T>(int coins, AbstractAction<T> onConfirm, string title = null, string message = null) where T : AResult
	{
		// Only the yes button gets a callback; the coin check runs at click time against the
		// current balance, e.g. price 500 with 300 coins opens the coin shop instead of running
		// the action.
		YesNo(title ?? Models.i18n.Get("buy.confirm.title"), message ?? Models.i18n.Get("buy.confirm.text", "price", coins.ToString("N0")),
			() =>
			{
				if (coins > Models.user.coin)
				{
					UiController.overlay.ShowCoinShop(true);
					return;
				}

				onConfirm.Run();
			});
		// Called after YesNo because Prepare hides the coin display.
		GetInstance().ShowCoins(coins);
	}

	public void OnCancelClick()
	{
		var model = _models.Peek();
		if (model.cancelCallback != null)
		{
			model.cancelCallback();
		}
		SlideOut();
	}

	private void SlideOut()
	{
		bgAnimator.Play("DialogFadeOut");
		contentAnimator.Play("DialogSlideOut");
	}

	private Dialog Queue(Model m)
	{
		_models.Enqueue(m);
		return this;
	}

	private Dialog Prepare()
	{
		var model = _models.Peek();

		HideCoins();

		title.text = model.title;
		message.text = model.message;

		btn1.SetActive(true);
		btn1.interactable = true;
		btn1text.text = model.caption1;
		// Listeners are cleared before adding so callbacks from an earlier dialog don't fire again
		// on this reused button.
		btn1.onClick.RemoveAllListeners();
		btn1.onClick.AddListener(Model.Wrap(model.callback1, this, btn1));

		// A null second caption means a single-button dialog.
		if (model.caption2 == null)
		{
			btn2.SetActive(false);
			btn2.onClick.RemoveAllListeners();
		}
		else
		{
			btn2.SetActive(true);
			btn2.interactable = true;
			btn2text.text = model.caption2;
			btn2.onClick.RemoveAllListeners();
			btn2.onClick.AddListener(Model.Wrap(model.callback2, this, btn2));
		}

		return this;
	}

	private void ShowCoins(int coins)
	{
		coinsNum.transform.parent.gameObject.SetActive(true);
		coinsNum.text = coins.ToString("N0");
	}

	private void HideCoins()
	{
		coinsNum.transform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Animation event handler; events from other states are ignored, so only the end of the
	/// fade-out removes the head and advances to the next queued dialog.
	/// </summary>
	public void MaybeHide(AnimationEvent e)
	{
		if (!e.animatorStateInfo.IsName("DialogFadeOut"))
		{
			return;
		}

		Hide();

		_models.Dequeue();
		if (_models.Count > 0)
		{
			Prepare().Show();
		}
	}

	private void Show()
	{
		gameObject.SetActive(true);
	}

	private void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnShowCoinShopClick()
	{
		Sound.BUTTON.Play();
		prefabs.Fullscreen.Show<Shop>(page => page.ShowPage("coins"));
	}

	private sealed class Model
	{
		public readonly string title;
		public readonly string message;
		public readonly string caption1;
		public readonly Action callback1;
		public readonly string caption2;
		public readonly Action callback2;
		public readonly Action cancelCallback;

		public Model(string title, string message, string caption1, Action callback1, string caption2, Action callback2, Action cancelCallback)
		{
			this.title = title;
			this.message = message;
			this.caption1 = caption1;
			this.callback1 = callback1;
			this.caption2 = caption2;
			this.callback2 = callback2;
			this.cancelCallback = cancelCallback;
		}

		/// <summary>
		/// Disables the button first so a second click during the slide-out can't run the callback
		/// twice, then starts the slide-out that ends in MaybeHide.
		/// </summary>
		public static UnityAction Wrap(Action wrapped, Dialog dialog, Button button)
		{
			return () =>
			{
				button.interactable = false;
				if (wrapped != null)
				{
					wrapped();
				}
				dialog.SlideOut();
			};
		}
	}
}
