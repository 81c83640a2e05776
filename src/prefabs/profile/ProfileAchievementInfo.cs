/*
 * Fills the profile's achievement strip from pooled icons. It adds the user's latest achievements
 * at full opacity first, then dimmed placeholders from a fixed list until three icons are shown.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;
using drataVio.models.profiles;
using System.Linq;
using drataVio.core;

namespace prefabs.profile {
 public class ProfileAchievementInfo : MonoBehaviour {
     public Text acvTitle;
     public GameObject acvContainer;
     public ProfileAchievement acvPrefab;

     GOPool<ProfileAchievement> _acvPool;

     public void Refresh(IUserProfileable user)
     {
       if (_acvPool == null)
         _acvPool = GOPool.Create(acvPrefab);

       acvTitle.text = Models.i18n.Get("profileNewAchievements");
       if (user.IsMyUser())
         acvTitle.text +=  $" ({Models.user.achievements.Values.Count(v=>v.stage == v.GetCon().maxStage)}/{Models.con.achievements.Values.Count(v=>v.clazz == "user")})";

       // Mark and Trim bracket this refresh's AddTo calls on the pool.
       _acvPool.Mark();
       int currentlyActive = 0;
       foreach(var acv in user.latestAchievements)
       {
         var g = _acvPool.AddTo(acvContainer);
         g.SetData(acv.acvID, acv.stage, 1);
         currentlyActive += 1;
       }

       // Placeholders use stage 1 at 0.35 opacity and skip ids already among the latest. With one
       // latest achievement, two placeholders are added; with three or more, none are.
       foreach(var acvID in _defaultAcv)
       {
         if (currentlyActive >= _defaultAcv.Length)
           break;

         if (user.latestAchievements.Any(y=>y.acvID == acvID))
           continue;

         var g = _acvPool.AddTo(acvContainer);
         g.SetData(acvID, 1, 0.35f);
         currentlyActive += 1;
       }

       _acvPool.Trim();
     }

     static readonly int[] _defaultAcv = new int[]{50, 31, 185};

   }
 }
