/*
 * One region medal: SetData loads the localized region title and map image for the id, and
 * Unlocked dims a locked medal to a quarter of full opacity through the object's CanvasGroup.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;

namespace prefabs.profile {
 public class Medal : MonoBehaviour {
     public Image image;
     public Text title;
     public int medalID { get; private set; }

     public void SetData(int medalID)
     {
       this.medalID = medalID;
       title.text = Models.i18n.Get("map.region." + medalID);
       image.sprite = scene.ResourceHolder.mapImagesNamed[medalID];
     }

     public void Unlocked(bool unlocked)
     {
       GetComponent<CanvasGroup>().alpha = unlocked ? 1 : 0.25f;
     }
   }
 }
