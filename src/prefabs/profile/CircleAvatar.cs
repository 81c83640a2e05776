/*
 * Shows a profile's rank badge, star overlay and frame. SetData skips the redraw when both the
 * rank and the image string match the previous call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using drataVio.models.profiles; using drataVio.models;
using drataVio.models.types;

namespace prefabs.profile {
 public class CircleAvatar : MonoBehaviour {
     public Image rank;
     public Image frame;
     public Image stars;

     [Header("Sprites")]
     public Sprite defaultFrame;
     public Sprite goldFrame;

     int _prevRankPoints = -1;
     string _prevImage;

     public void SetData(IUserProfile profile)
     {
       if (profile.rank == _prevRankPoints && profile.image == _prevImage)
         return;
       _prevRankPoints = profile.rank;
       _prevImage = profile.image;
       Refresh(profile);
     }

     public void OnClick()
     {
       scene.audio.Sound.BUTTON.Play();
       Fullscreen.Show<ProfilePageController>();
     }

     void Refresh(IUserProfile profile)
     {
       rank.sprite = scene.ResourceHolder.ranksNamed[profile.rank];
       // The image string holds dot-separated integers indexed by Slot, and the frame slot picks
       // the decoration. Frame ids up to 100 get no stars, ids 101 to 115 use their own star
       // sprite, and higher ids reuse 115. From 115 up the frame is gold. So 110 gives stars 110
       // with the default frame, and 120 gives stars 115 with the gold frame.
       var imgs = (from s in profile.image.Split('.') select int.Parse(s)).ToArray();
       var frameImage = imgs[(int)Slot.frame];
       stars.sprite = frameImage <= 100 ? scene.ResourceHolder.emptySprite : scene.ResourceHolder.avatarFrameNamed[frameImage <= 115 ? frameImage : 115];
       frame.sprite = frameImage < 115 ? defaultFrame : goldFrame;
     }

   }
 }
