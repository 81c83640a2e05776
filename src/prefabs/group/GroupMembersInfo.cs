/*
 * Fills the member list from a static pool of GroupMember rows shared by all instances and created
 * from the first caller's prefab. Both methods list members by ascending group rank and then by
 * name, followed by applicants by name, between Mark and Trim. InitForOtherGroups accepts any
 * group profile. InitForMyGroup always reads Models.group and gives member rows a delegate that
 * opens the member page.
 */
using UnityEngine;
using System;
using System.Linq;
using drataVio.core;
using drataVio.models;
using drataVio.models.profiles;

namespace prefabs.group
{
	public class GroupMembersInfo : MonoBehaviour {
		public GroupMember memberPrefab;
		public GameObject membersContainer;

        static GOPool<GroupMember> _memberPool;

		public void InitForOtherGroups(IGroupProfileable group) {
            if (_memberPool == null)
            {
                _memberPool = GOPool.Create(memberPrefab);
            }

		    _memberPool.Mark();

            // No delegate is passed, so clicking a member row here only plays the button sound.
            foreach (Group.Member member in group.members.Values.OrderBy(m => m.groupRank).ThenBy(m => m.name))
            {
                _memberPool.AddTo(membersContainer).Init(group, member);
            }

            // Applicants exist only on Group, so other profile types list their members alone.
            Group g = group as Group;
		    if (g != null)
		    {
                foreach (Group.Applicant applicant in g.applicants.OrderBy(a => a.name))
                {
                    _memberPool.AddTo(membersContainer).Init(g, applicant);
                }
            }

            _memberPool.Trim();
		}
		
		public void InitForMyGroup() {
            if (_memberPool == null)
            {
                _memberPool = GOPool.Create(memberPrefab);
            }

            _memberPool.Mark();

            foreach (Group.Member member in Models.group.members.Values.OrderBy(m => m.groupRank).ThenBy(m => m.name))
            {
                GroupMember entry = _memberPool.AddTo(membersContainer);
                // Each member row gets a delegate that opens GroupMemberPageController for the
                // clicked member.
                entry.Init(Models.group, member, delegate(Group.Member mem) {
                    Fullscreen.Show<GroupMemberPageController>(p => p.Init(mem));
                });
            }
            
            foreach (Group.Applicant applicant in Models.group.applicants.OrderBy(a => a.name))
            {
                GroupMember entry = _memberPool.AddTo(membersContainer);
                entry.Init(Models.group, applicant);
            }

            _memberPool.Trim();
		}
	}
}
