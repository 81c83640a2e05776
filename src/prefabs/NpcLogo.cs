/*
 * Picks the NPC portrait and optional region shield from the profile's faction. Regional, wessex
 * and harald factions show the profile's shield; seasonal factions show only their image.
 */
using drataVio.core;
using drataVio.models.profiles;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	public class NpcLogo : MonoBehaviour
	{
		public Image regionShield;
		public Image haraldShield;
		public Image targetImage;

		public Sprite npcImage;
		public Sprite haraldImage;
		public Sprite halloweenImage;
		public Sprite xmasImage;
		public Sprite easterImage;

		public void SetData (INpcProfile profile)
		{
			// Both shields start hidden so factions without a shield case show none left over from
			// an earlier call.
			regionShield.SetActive(false);
			haraldShield.SetActive(false);

			switch (profile.faction)
			{
				case "regional":
					targetImage.sprite = npcImage;
					regionShield.sprite = profile.shieldSprite;
					regionShield.SetActive(true);
					break;
				case "wessex":
					targetImage.sprite = npcImage;
					regionShield.sprite = profile.shieldSprite;
					regionShield.SetActive(true);
					break;
				case "harald":
					targetImage.sprite = haraldImage;
					regionShield.sprite = profile.shieldSprite;
					regionShield.SetActive(true);
					break;
				case "scarecrow":
					targetImage.sprite = halloweenImage;
					break;
				case "frosty":
					targetImage.sprite = xmasImage;
					break;
				case "bunny":
					targetImage.sprite = easterImage;
					break;
				default:
					// Any faction not listed throws, so a new faction needs its own case here.
					throw new System.NotImplementedException("faction '" + profile.faction + "' doesn't exist");
			}
		}
	}
}
