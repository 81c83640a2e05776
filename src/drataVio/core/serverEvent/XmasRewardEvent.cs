/*
 * Holds a reward's clazz, typed as SpecialEventReward.Clazz, plus its type string and count. Fire
 * passes the event to On's subscribers, if any are attached.
 */
using drataVio.models.types;
using SpecialEventReward = drataVio.models.types.SpecialEventReward;

namespace drataVio.core.serverEvent
{
	public class XmasRewardEvent : IServerEvent
	{
		//INPUT:
		//<reward type="INV_BOMBKIT" num="1" clazz="inv"/>

		public SpecialEventReward.Clazz clazz;
		public string type;
		public int num;

		public delegate void OnXmasRewardEventDelegate(XmasRewardEvent e);
		public static event OnXmasRewardEventDelegate On;

		public void Fire()
		{
			if (On != null) On(this);
		}
	}
}
