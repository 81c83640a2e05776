/*
 * Full user profile: adds latest achievements, friend status, an iteration count, town decorations
 * and a string-to-count map of built buildings to the plain profile.
 */
using drataVio.models.types;
using System.Collections.Generic;
using drataVio.models.profiles;


namespace drataVio.models.profiles {

    public class UserProfileable : UserProfile, IUserProfileable {
        // user stuff
        public Achievement[] latestAchievements { get; set; }
        public UserProfile.FriendStatus friendStatus { get; set; }
        public int iteration { get; set; }
        public int[] townDecorations { get; set; }
        public Dictionary<string, int> builtBuildings { get; set; }
    }

}
