/*
 * Shows a user's group icon, group text and localized group rank. When the user has no group, it
 * hides the icon and status and shows a no-group text instead.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;
using drataVio.models.profiles; using drataVio.core;

namespace prefabs.profile {
 public class ProfileGroupInfo : MonoBehaviour {
     public Logo groupIcon;
     public Text groupName;
     public Text groupStatus;

     public void RefreshGroup(IUserProfileable user)
     {
       groupIcon.SetActive(user.group != null);
       groupStatus.SetActive(user.group != null);

       if (user.group == null) {
         groupName.text = Models.i18n.Get("profile.noGroup");
         return;
       }
       groupIcon.SetData(user.group, true);
       groupName.text = user.GroupText();
       groupStatus.text = Models.i18n.Get("group.rank." + user.groupRank);
     }
   }
 }
