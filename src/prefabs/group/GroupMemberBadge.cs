/*
 * Colors a member badge from a group image string and sets its localized rank label.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using drataVio.models;

namespace prefabs.group
{
    public class GroupMemberBadge : MonoBehaviour
    {
        public Text txtRank;
        public Image bgImage;
        public Image frameImage;
        public Color[] colors;

        public void SetColor(string groupImage)
        {
            // Needs exactly three dot-separated parts, the second and third being 1-based indexes
            // into colors; e.g. "x.2.3" gives background colors[1] and text and frame colors[2].
            // Any other shape leaves the colors unchanged.
            var split = groupImage.Split('.');
            if (split.Length == 3)
            {
                int frameIndx = int.Parse(split[2])-1;
                txtRank.color = colors[frameIndx];
                frameImage.color = colors[frameIndx];

                int bgIndx = int.Parse(split[1])-1;
                bgImage.color = colors[bgIndx];
            }
            
        }

        public void SetRank(int groupRank)
        {
            txtRank.text = Models.i18n.Get("group.rank." + groupRank);
        }
    }

}
