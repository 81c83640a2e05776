/*
 * One achievement icon: SetData shows its sprite at the given opacity and keeps the id and stage,
 * which OnClick uses to open a dialog with that stage's title and description.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;

namespace prefabs.profile {
 public class ProfileAchievement : MonoBehaviour {

     public Image image;
     public CanvasGroup canvasGroup;
     int _acvID;
     int _stage;

     public void SetData(int acvID, int stage, float canvasGroupAlpha)
     {
       _acvID = acvID;
       _stage = stage;
       image.sprite = scene.ResourceHolder.achievementsNamed[acvID];
       canvasGroup.alpha = canvasGroupAlpha;
     }

     public void OnClick()
     {
       var desc = Models.con.achievements[_acvID];
       Dialog.Show(desc.GetTitle(_stage), desc.GetDescription(_stage), Models.i18n.Get("close"));
     }
   }
 }
