/*
 * Lists region medals 0 through 20, created on first use. While the page is enabled, every user
 * change re-marks each medal as unlocked when its id is below the user's iteration.
 */
using UnityEngine;
using System.Collections.Generic;
using drataVio.models;
using drataVio.core;

namespace prefabs.profile {
 public class MedalsPageController : FullscreenWindow {
     public GameObject medalsContainer;
     public Medal medalPrefab;

     List<Medal> _medals;

     /// <summary>
     /// Built lazily so that the 21 instances are created only once per page object.
     /// </summary>
     List<Medal> medals {
       get {
         if (_medals == null) {
           _medals = new List<Medal>();
           for(var i = 0; i <= 20; i++)
           {
             var medal = medalsContainer.AddInstance<Medal>(medalPrefab);
             medal.SetData(i);
             _medals.Add(medal);
           }
         }
         return _medals;
       }
     }

     void OnEnable()
     {
       User.Changed += Refresh;
     }

     void OnDisable()
     {
       User.Changed -= Refresh;
     }

     void Refresh()
     {
       foreach(var medal in medals)
       {
         // For example, iteration 3 unlocks medals 0, 1 and 2.
         medal.Unlocked(medal.medalID < Models.user.iteration);
       }
     }
   }
 }
