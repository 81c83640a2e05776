/*
 * When enabled, fills the owner panel from the town's current owner: logo, name, group name and
 * rank, or a hidden logo with an exit-town label when no owner is set.
 */
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	public class TownOwner : MonoBehaviour
	{
		public Logo logo;
		public Text username;
		public Text groupName;
		public Text groupRank;

		private void OnEnable()
		{
			var profile = scene.Controllers.town.GetOwner();
			if (profile != null)
				SetData(profile);
			else
				SetEmpty();
		}
		
		private void SetData(drataVio.models.profiles.IUserProfileable profile)
		{
			logo.SetActive(true);
			logo.SetData(profile, false);
			username.text = profile.name;
			// Both group fields stay blank when the profile has no group.
			groupName.text = profile.group == null ? string.Empty : drataVio.models.profiles.GroupHelpers.GroupText(profile.group);
			// The rank text comes from an i18n key formed by appending groupRank to "group.rank.".
			groupRank.text = profile.group == null ? string.Empty : Models.i18n.Get("group.rank." + profile.groupRank);
		}

		private void SetEmpty()
		{
			logo.SetActive(false);
			username.text = string.Empty;
			groupName.text = Models.i18n.Get("exitTown");
			groupRank.text = string.Empty;
		}
	}
}
