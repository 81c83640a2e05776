/*
 * Has no data. Fire runs StoreReferrerHelper.HandleReferrer.
 */
namespace drataVio.core.serverEvent
{
	public class RequestCampaignTokenEvent : IServerEvent
	{
		public void Fire()
		{
			StoreReferrerHelper.HandleReferrer();
		}
	}
}
