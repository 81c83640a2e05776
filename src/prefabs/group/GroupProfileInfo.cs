/*
 * Fills the group profile header: name, rank points, member count against the fixed maximum of 20,
 * profile text and logo.
 */
using UnityEngine;
using System;
using drataVio.models;
using UnityEngine.UI;
using drataVio.models.profiles;

namespace prefabs.group
{
	public class GroupProfileInfo : MonoBehaviour {
		public Logo groupIcon;
		public Text groupName;
		public Text points;
		public Text memberCount;
		public Text maxMembers;
		public Text profileText;

		public void Init(IGroupProfileable group) {
            groupName.text = GroupHelpers.GroupText(group);
			points.text = Models.i18n.Get("group.points", "points", group.rankPoints.ToString("N0"));
			memberCount.text = group.members.Count.ToString("N0");
			maxMembers.text = 20.ToString("N0");
            // Whitespace-only text counts as empty and becomes a centered italic placeholder; real
            // text is left-aligned and shown untrimmed.
            if (group.profileText.Trim() != string.Empty) {
    			profileText.text = group.profileText;
    			profileText.alignment = TextAnchor.MiddleLeft;
            }
            else {
                profileText.text = Models.i18n.Get("group.noProfileText").Italic();
                profileText.alignment = TextAnchor.MiddleCenter;
            }
			groupIcon.SetData(group, false);
		}
	}
}
