/*
 * Holds an unlocked unit's type. Fire passes the event to On's subscribers, if any.
 */
namespace drataVio.core.serverEvent
{
	public class UnlockUnitEvent : IServerEvent {

		//INPUT:
		//<unlockUnit type=""/>
		public string unitType;

		public delegate void OnUnlockUnitEventDelegate(UnlockUnitEvent e);
		public static event OnUnlockUnitEventDelegate On;

		public void Fire() {
			if(On != null) On(this);
		}
	}
}
