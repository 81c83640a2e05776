/*
 * Shows one in-game friend inside a row: name, rank icon, logo, an online dot (green when online,
 * red when not), and the pending or confirmed overlay chosen from friend status.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;
using models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;


namespace prefabs
{
    public class FriendlistItem : MonoBehaviour
    {
        public Text textName;
        public Image imgOnline;
        public Image imgRank;
        public Logo logo;
        public GameObject pendingLayer;
        public GameObject confirmedLayer;

        public void SetData(GetFriendList.Friend friend)
        {
            pendingLayer.SetActive(friend.friendStatus == UserProfile.FriendStatus.pending);
            confirmedLayer.SetActive(friend.friendStatus == UserProfile.FriendStatus.confirmed);

            textName.text = friend.name;
            // friend.rank is used directly as an index into rankIcons, so it must be a valid index
            // of that array.
            imgRank.sprite = Models.con.rankIcons[friend.rank];
            logo.SetData(friend, true);
            imgOnline.color = friend.online ? BraretiaColor.GREEN : BraretiaColor.RED;
        }
    }
}
