/*
 * Fills a user header with avatar, name, rank icon and profile button. Only the avatar container
 * is used unconditionally; the name, rank and button fields are skipped when not assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;
using drataVio.models.profiles; using drataVio.core;

namespace prefabs.profile {
 public class ProfileUserInfo : MonoBehaviour {
     public GameObject imageContainer;
     public ProfileImage imagePrefab;
     public Text usernameText;
     public Image rankIcon;
     public Button profilButton;

     ProfileImage _image;

     public void Refesh(IUserProfile user)
     {
       // The avatar instance is created once and reused on later refreshes.
       if (!_image)
         _image = imageContainer.AddInstance(imagePrefab);

       _image.SetData(user);

       if (usernameText)
         usernameText.text = user.name;
       if (rankIcon)
         rankIcon.sprite = Models.con.GetRankSprite(user.rank);

       if (profilButton)
       {
         // Clearing the listeners first keeps a single handler across refreshes. That handler
         // opens the profile of the user passed to this call.
         profilButton.onClick.RemoveAllListeners();
         profilButton.onClick.AddListener(() => {
           scene.audio.Sound.WINDOW_OPEN.Play();
           user.DisplayProfile();
         });
         profilButton.interactable = true;
       }
     }
   }
 }
