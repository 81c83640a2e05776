/*
 * Server event carrying a level number; Fire notifies the static On handlers if any exist.
 */
namespace drataVio.core.serverEvent
{
	public class MainLevelEvent : IServerEvent
	{
		public int level;
		
		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnMainLevelEventDelegate(MainLevelEvent e);

		public static event OnMainLevelEventDelegate On;
	}
}
