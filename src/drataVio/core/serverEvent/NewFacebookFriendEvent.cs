/*
 * Holds a new friend's profile, portal user ID and names. Fire passes the instance to the static
 * On event's subscribers and does nothing when there are none.
 */
using drataVio.models.profiles;
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class NewFacebookFriendEvent : IServerEvent {

		//INPUT:
		//=============
		//<newFacebookFriend id="1000000001" fbID="100000000000001" firstName="Jane" lastName="Doe" />
		public UserProfile profile;
		public string portalUserID;
		public string firstName;
		public string lastName;

		public delegate void OnNewFacebookFriendEventDelegate(NewFacebookFriendEvent e);
		public static event OnNewFacebookFriendEventDelegate On;
		/// <summary>
		/// Called from ServerEventStore.Fire when the queued event is drained.
		/// </summary>
		public void Fire() {
			if(On != null) On(this);
		}
	}
}
