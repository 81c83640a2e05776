/*
 * Shows the medal count out of 20 and up to three of the most recent medals, newest first.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.models.profiles; using drataVio.models;
using drataVio.core;

namespace prefabs.profile {
 public class ProfileMedalInfo : MonoBehaviour {
     public Text medalTitle;
     public GameObject medalContainer;
     public ProfileMedal medalPrefab;

     GOPool<ProfileMedal> _medalPool;

     public void Refresh(IUserProfileable user)
     {
       if (_medalPool == null)
         _medalPool = GOPool.Create(medalPrefab);

       // Takes the iteration minus one, capped at 20. Iteration 6 gives 5, and the loop adds
       // medals 5, 4 and 3, stopping after iterationFixed - 2. Iteration 1 shows only medal 0.
       var iterationFixed = user.iteration - 1;
       if (iterationFixed > 20)
       iterationFixed = 20;

       medalTitle.text = $"{Models.i18n.Get("profileNewMedals")} ({iterationFixed} / {20})";
       _medalPool.Mark();
       for(var i = iterationFixed; i >= 0; i--)
       {
         var g = _medalPool.AddTo(medalContainer);
         g.SetData(i);
         if (i <= iterationFixed - 2)
           break;
       }
       _medalPool.Trim();
     }
   }
 }
