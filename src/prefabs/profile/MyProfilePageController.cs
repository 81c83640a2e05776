/*
 * Controls the player's own profile page. While enabled, it listens for user and group changes and
 * redraws the user, achievement, medal and group sections from Models.user. It hosts an inline
 * name editor that swaps the name box for an input box. It also has buttons that open the group,
 * achievements, medals and avatar pages.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;
using drataVio.core;
using drataVio.tutorial;
using drataVio.core.actions; using prefabs.group;

namespace prefabs.profile {
 public class MyProfilePageController : FullscreenWindow {

     [Header("Edit Username")]
     public GameObject usernameBox;
     public GameObject editUsernameBox;
     public InputField usernameInput;
     public Button saveUsernameButton;

     [Header("Components")]
     public ProfileUserInfo profileUser;
     public ProfileGroupInfo profileGroup;
     public ProfileAchievementInfo profileAchievements;
     public ProfileMedalInfo profileMedals;

     void OnEnable()
     {
       User.Changed += RefreshUser;
       Group.Changed += RefreshGroup;
     }

     void OnDisable()
     {
       User.Changed -= RefreshUser;
       Group.Changed -= RefreshGroup;
     }

     /// <summary>
     /// Each user update also shows the profile tutorial step and closes the name editor,
     /// discarding any unsaved text.
     /// </summary>
     void RefreshUser()
     {
       Feedback.AddTutorialStep(Tutorial.ProfileStep()).Show();

       profileUser.Refesh(Models.user);
       profileAchievements.Refresh(Models.user);
       profileMedals.Refresh(Models.user);
       HideNameEditor();
     }

     void RefreshGroup()
     {
       profileGroup.RefreshGroup(Models.user);
     }

     public void OnEditNameClick()
     {
       scene.audio.Sound.BUTTON.Play();
       ShowNameEditor();
     }

     void ShowNameEditor()
     {
       // The editor starts with the current name.
       usernameInput.text = Models.user.name;

       usernameBox.SetActive(false);
       editUsernameBox.SetActive(true);
     }

     public void OnCancelNameEditClick()
     {
       scene.audio.Sound.BUTTON.Play();
       HideNameEditor();
     }

     void HideNameEditor()
     {
       usernameBox.SetActive(true);
       editUsernameBox.SetActive(false);
     }

     public void OnSaveNameClick()
     {
       scene.audio.Sound.BUTTON.Play();
       SaveUsername();
     }

     void SaveUsername()
     {
       // Surrounding whitespace is dropped before the length check with bounds 3 and 31. A name
       // that fails shows an error and leaves the editor open.
       var trimmedName = usernameInput.text.Trim();
       if (!trimmedName.CheckLength(3, 31)) {
         Dialog.Error(Models.i18n.Get("username.minLengthError"));
         return;
       }
       // An unchanged name sends no request. Either way the editor closes at once, without waiting
       // for the request to finish.
       if (trimmedName != Models.user.name)
         new ModifyUser(new ActionButton(saveUsernameButton), "name", trimmedName).Run();
       HideNameEditor();
     }

     public void SwitchToGroup()
     {
       // Does nothing for users without a group.
       if (Models.user.hasGroup)
         Fullscreen.Show<GroupPageController>();
     }

     public void OnShowAchievementsClick()
     {
       scene.audio.Sound.BUTTON.Play();
       Fullscreen.Show<AchievementsPageController>();
     }

     public void OnShowMedalsClick()
     {
       scene.audio.Sound.BUTTON.Play();
       Fullscreen.Show<MedalsPageController>();
     }

     public void OnEditAvatarClick()
     {
       scene.audio.Sound.BUTTON.Play();
       Fullscreen.Show<AvatarPageController>();
     }
   }
 }
