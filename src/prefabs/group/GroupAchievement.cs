/*
 * Shows one group achievement icon, dimmed to 35% opacity when its stage is 0 or less, and on
 * click opens a dialog with the stage-specific title and description.
 */
using UnityEngine;
using drataVio.models.types;
using drataVio.models;
using Achievement = drataVio.models.Constants.Achievement;

namespace prefabs.group
{
	public class GroupAchievement : MonoBehaviour
	{
	    public UnityEngine.UI.Image image;
		public CanvasGroup canvasGroup;

		/// <summary>
		/// Kept from Init so OnClick looks up the same achievement and stage; the ID indexes both
		/// the sprite table and Models.con.achievements.
		/// </summary>
		private int _acvID, _stage;

		public void Init(int acvID, int stage = 0)
		{
		    _acvID = acvID;
		    _stage = stage;
		    image.sprite = scene.ResourceHolder.achievementsNamed[acvID];
		    canvasGroup.alpha = stage > 0 ? 1f : 0.35f;
		}

        public void OnClick()
        {
            Achievement acv = Models.con.achievements[_acvID];
            Dialog.Show(acv.GetTitle(_stage), acv.GetDescription(_stage), Models.i18n.Get("close"));
        }
	}
}
