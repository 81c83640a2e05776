/*
 * Server event describing a reward by SpecialEventReward.Clazz, a type string and a count; Fire
 * passes the instance to the static On handlers when any exist.
 */
using drataVio.models;
using drataVio.models.types;
using SpecialEventReward = drataVio.models.types.SpecialEventReward;

namespace drataVio.core.serverEvent
{
	public class EasterRewardEvent : IServerEvent
	{
		public SpecialEventReward.Clazz clazz;
		public string type;
		public int num;

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnEasterRewardEventDelegate(EasterRewardEvent e);

		public static event OnEasterRewardEventDelegate On;
	}
}
