/*
 * Fills a group's achievement strip from pooled GroupAchievement icons: the earned achievements
 * first, then default placeholders. The pool is static, created from the first caller's prefab and
 * shared by all instances; Mark and Trim bracket each rebuild.
 */
using UnityEngine;
using System;
using System.Linq;
using scene.audio;
using drataVio.core;
using drataVio.models;
using Achievement = drataVio.models.types.Achievement;
using drataVio.models.profiles;

namespace prefabs.group
{
	public class GroupAchievementsInfo : MonoBehaviour {
	    public GroupAchievement acvPrefab;
	    public GameObject acvContainer;

        static GOPool<GroupAchievement> _acvPool;
        static readonly int[] _defaultAcv = { 100, 101, 105 };

	    public void Init(IGroupProfileable group)
		{
            if (_acvPool == null)
            {
                _acvPool = GOPool.Create(acvPrefab);
            }

            _acvPool.Mark();

            int c = 0;
            foreach (Achievement acv in group.achievements)
            {
                _acvPool.AddTo(acvContainer).Init(acv.acvID, acv.stage);
                c++;
            }

            foreach (int acvID in _defaultAcv)
            {
                // c also counts earned icons, so three or more earned achievements add no
                // defaults; with one earned, at most two defaults that aren't already earned are
                // added.
                if (c >= _defaultAcv.Length) break;
                if (group.achievements.Any(y => y.acvID == acvID)) continue;
                _acvPool.AddTo(acvContainer).Init(acvID);
                c++;
            }

            _acvPool.Trim();
        }
	}
}
