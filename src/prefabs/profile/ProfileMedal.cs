/*
 * Shows the map image for a medal id in the profile's medal strip.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.models.profiles; using drataVio.models;

namespace prefabs.profile {
 public class ProfileMedal : MonoBehaviour {
     public Image image;

     public void SetData(int medalID)
     {
       image.sprite = scene.ResourceHolder.mapImagesNamed[medalID];
     }
   }
 }
