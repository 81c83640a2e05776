/*
 * HUD avatar that follows the user model from Awake to OnDestroy, so it updates even while
 * inactive. Rank progress maps to the fill amount, so 45 fills 0.45. A click opens the profile
 * page.
 */
using drataVio.models;
using prefabs.profile;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.ui.hud
{
	public class HudAvatar : CircleAvatar
	{
		public Image progress;

		private void Awake()
		{
			User.Changed += OnUserChanged;
		}

		private void OnDestroy()
		{
			User.Changed -= OnUserChanged;
		}

		
		public void OnClick()
		{
			Sound.BUTTON.Play();
			Fullscreen.Show<MyProfilePageController>();
		}

		
		private void OnUserChanged()
		{
			SetData(Models.user);
			progress.fillAmount = Models.user.rankProgress/100f;
		}
	}
}
