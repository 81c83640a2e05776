/*
 * Has no data. Fire runs HandleExperimentalReferrer with false.
 */
namespace drataVio.core.serverEvent
{
	public class RequestStoreReferrerEvent : IServerEvent
	{
		public void Fire()
		{
			StoreReferrerHelper.HandleExperimentalReferrer(false);
		}
	}
}
