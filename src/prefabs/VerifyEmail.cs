/*
 * Email verification window that lets the user resend the mail, optionally to a changed address.
 * User changes copy the current email into the field. Once verification is no longer needed, the
 * window hides, or the name screen opens if the user has no name yet. Each edit of the field
 * decides whether the button may be pressed, and for a new valid address the server is asked
 * whether it is already taken.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using scene;
using scene.audio;
using UnityEngine.UI;

namespace prefabs
{
	public class VerifyEmail : FullscreenWindow
	{
		public InputField emailInput;
		public Button changeAndResendButton;
		public Text changeAndResendText;

		/// <summary>
		/// Address the server last reported as a unique prefix. Later input starting with it is
		/// accepted without another check, and a failed check clears it.
		/// </summary>
		private string _uniquePrefix;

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
			emailInput.text = Models.user.email;
			changeAndResendText.text = Models.i18n.Get("verify.email.resend");

			if (!Models.user.needsVerification)
			{
				if (string.IsNullOrEmpty(Models.user.name))
				{
					Fullscreen.Show<NameOrLogin>();
				}
				else
				{
					Hide();
				}
			}
		}
		
		public void OnEmailValueChanged()
		{
			var email = emailInput.text.Trim();

			if (Models.user.email == email)
			{
				changeAndResendButton.interactable = true;
				changeAndResendText.text = Models.i18n.Get("verify.email.resend");
				return;
			}

			changeAndResendText.text = Models.i18n.Get("verify.email.changeAndResend");

			if (!Utilities.IsValidEmail(email))
			{
				changeAndResendButton.interactable = false;
			}
			else if (_uniquePrefix != null && email.StartsWith(_uniquePrefix))
			{
				changeAndResendButton.interactable = true;
			}
			else
			{
				var action = new CheckEmailExists(new ActionButton(changeAndResendButton), email);
				action.Run(result =>
				{
					_uniquePrefix = result.uniquePrefix ? email : null;
					changeAndResendButton.interactable = !result.emailExists;
				}, a =>
				{
					_uniquePrefix = null;
				});
			}
		}


		public void OnResendClick()
		{
			if (!changeAndResendButton.interactable)
			{
				return;
			}

			Sound.BUTTON.Play();
			
			var action = new ResendEmailVerification(new ActionButton(changeAndResendButton), emailInput.text.Trim());
			action.Run(a =>
			{
				Dialog.Ok(Models.i18n.Get("verify.email.resended.title"), Models.i18n.Get("verify.email.resended.message"));
			});
		}
	}
}
