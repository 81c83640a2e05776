/*
 * Draws a group logo from a sign index and two colour indexes, optionally wiring a button that
 * opens the group profile.
 */
using System;
using drataVio.models.profiles;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;

namespace prefabs
{
	public class SimpleLogo : MonoBehaviour
	{
		public Image shield;
		public Image sign;
		public Button profilButton;

		public void SetData(int signId, int shieldColorId, int signColorId)
		{
			sign.sprite = scene.ResourceHolder.logoGroupSignsNamed[signId];
			shield.color = drataVio.models.Group.LOGO_COLOR[shieldColorId];
			sign.color = drataVio.models.Group.LOGO_COLOR[signColorId];
		}

		public void SetData(IGroupProfile profile)
		{
			try
			{
				// The image string holds dot-separated numbers for sign, shield colour and sign
				// colour, e.g. "3.1.5"; any parse or index failure is rethrown as
				// ArgumentException naming the string.
				var tmp = profile.image.Split('.');
				SetData(int.Parse(tmp[0]), int.Parse(tmp[1]), int.Parse(tmp[2]));
			}
			catch (Exception e)
			{
				throw new ArgumentException("cannot parse '" + profile.image + "' - " + e.Message);
			}

			if (!profilButton)
			{
				return;
			}
			
			// Old listeners are dropped so a reused logo opens only the latest profile.
			profilButton.onClick.RemoveAllListeners();
			profilButton.onClick.AddListener(() =>
			{
				scene.audio.Sound.WINDOW_OPEN.Play();
				GroupHelpers.DisplayProfile(profile);
			});
			profilButton.interactable = true;
		}
	}
}
