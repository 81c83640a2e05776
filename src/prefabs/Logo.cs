/*
 * SetData hides all three views and clears the show action. Then Accept calls the Visit for the
 * profile's kind, which turns on one view and, for users and groups only, sets the show action.
 * Last, the button is rebuilt: it is clickable only when the caller asks for it and a show action
 * exists.
 */
using System;
using drataVio.core;
using drataVio.models.profiles;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	// The logo of any profile: a user's avatar, an npc's shield, a group's or the admin's shield; a click shows the profile
	public class Logo : MonoBehaviour, IProfileView
	{
		public Button button;
		public UserLogo userLogo;
		public NpcLogo npcLogo;
		public SimpleLogo groupLogo;

		private Action _showProfile;

		public void SetData(IProfile profile, bool clickable = false)
		{
			userLogo.SetActive(false);
			npcLogo.SetActive(false);
			groupLogo.SetActive(false);
			_showProfile = null;

			profile.Accept(this);

			button.onClick.RemoveAllListeners();
			button.interactable = clickable && _showProfile != null;
			if (button.interactable)
			{
				// The listener keeps its own copy of the action, so it still shows this profile
				// after SetData runs again.
				var show = _showProfile;
				button.onClick.AddListener(() =>
				{
					scene.audio.Sound.WINDOW_OPEN.Play();
					show();
				});
			}
		}

		void IProfileView.Visit(IUserProfile profile)
		{
			userLogo.SetActive(true);
			userLogo.SetData(profile, false);
			_showProfile = () => profile.DisplayProfile();
		}

		void IProfileView.Visit(INpcProfile profile)
		{
			npcLogo.SetActive(true);
			npcLogo.SetData(profile);
		}

		void IProfileView.Visit(IGroupProfile profile)
		{
			SetShield(profile.image);
			_showProfile = () => profile.DisplayProfile();
		}

		void IProfileView.Visit(IAdminProfile profile)
		{
			SetShield(profile.image);
		}

		// image = "sign.color.color", as SimpleLogo reads it
		private void SetShield(string image)
		{
			try
			{
				var parts = image.Split('.');
				groupLogo.SetData(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]));
			}
			catch (Exception e)
			{
				// A failed parse, such as fewer than three parts or a part that is not a number,
				// becomes an ArgumentException that names the string. The shield then stays
				// hidden.
				throw new ArgumentException("cannot parse '" + image + "' - " + e.Message);
			}
			groupLogo.SetActive(true);
		}

		// scales child uniformly so that it fits into parent
		public static void ScaleToParent(Transform parent, Transform child)
		{
			var p = parent as RectTransform;
			var c = child as RectTransform;
			if (p == null || c == null || c.rect.width <= 0f || c.rect.height <= 0f)
			{
				return;
			}
			// The smaller ratio wins so the child fits both ways; for example, a 100x50 parent and
			// a 200x50 child give a scale of 0.5.
			var scale = Mathf.Min(p.rect.width / c.rect.width, p.rect.height / c.rect.height);
			c.localScale = new Vector3(scale, scale, 1f);
		}
	}
}
