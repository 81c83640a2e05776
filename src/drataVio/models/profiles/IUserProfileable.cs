using System;
using System.Collections.Generic;
using drataVio.core;
using drataVio.models.types;

namespace drataVio.models.profiles
{
	// Full user profile: 
	public interface IUserProfileable : IUserProfile
	{
		// 5 latest achievements -- Achievement.Summary
		Achievement[] latestAchievements  { get; set; }
		
		/// <summary>
		/// FriendStatus is nested in UserProfile, so this interface depends on that class.
		/// </summary>
		UserProfile.FriendStatus friendStatus { get; set; }

		// How many times has this user played against us (the currently logged in user)
		int iteration { get; set; }

		// Current town decorations
		int[] townDecorations { get; set; }

		// Currently built buildings
		Dictionary<String, Int32> builtBuildings {get; set;}
	}
}
