/*
 * A message form that sends the trimmed text to the recipient set by SetData and then destroys
 * itself. Cancel, or text that is empty after trimming, destroys the form without sending.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using drataVio.models.profiles;
using drataVio.core;
using drataVio.core.actions;
using scene.audio;


namespace prefabs {
	public class SendIngameMessageForm : MonoBehaviour {
		public InputField message;
		public Button sendMessage;

		private IUserProfile _recipient;

		public void SetData(IUserProfile recipient) {
			_recipient = recipient;
		}

		public void OnSubmitMessageClick() {
			Sound.BUTTON.Play();

			string reason = message.text.Trim();
			if (string.IsNullOrEmpty(reason)) {
				CancelMessage();
				return;
			}
			
			// Only the success callback destroys the form.
			new SendMessage(new ActionButton(sendMessage), _recipient, reason).Run((DefaultResult result) => {
				CancelMessage();
			});
		}

		public void OnCancelMessageClick() {
			Sound.BUTTON.Play();
			CancelMessage();
		}

		private void CancelMessage() {
			Destroy(gameObject);
		}
	}
}
