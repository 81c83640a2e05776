/*
 * Shows a user's avatar inside a button that, when linking is on, opens that user's profile and
 * tints the avatar frame on press.
 */
using System;
using drataVio.core;
using drataVio.models.profiles;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	public class UserLogo : MonoBehaviour
	{
		public AvatarLogo avatarLogo;
		public Button button;
		private bool _profileLink = true;

		private void Awake()
		{
			// A button is required; without one, wake-up fails with the object's path.
			if (!button)
			{
				throw new InvalidOperationException("no button for UserLogo = " + gameObject.GetPath());
			}
			
			Logo.ScaleToParent(transform, avatarLogo.transform);
			button.colors = UiController.DEFAULT_COLORS;
		}

		public void SetData(IUserProfile profile, bool profileLink = true)
		{
			_profileLink = profileLink;
			avatarLogo.SetData(profile.image);

			// Listeners are always cleared so a reused logo neither keeps an old profile link nor
			// stacks handlers.
			button.onClick.RemoveAllListeners();

			if (_profileLink)
			{
				button.onClick.AddListener(() =>
				{
					scene.audio.Sound.WINDOW_OPEN.Play();
					UserHelpers.DisplayProfile(profile);
				});
				button.interactable = true;
				button.transition = Selectable.Transition.ColorTint;
				button.targetGraphic = avatarLogo.frame;
			}
			else
			{
				button.interactable = false;
				button.transition = Selectable.Transition.None;
			}
		}
	}
}
