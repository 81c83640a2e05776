/*
 * Fire asks Unity for the advertising identifier; the shared callback reports it through
 * SetDeviceIfa.
 */
using drataVio.core.actions;
using UnityEngine;

namespace drataVio.core.serverEvent
{
	public class RequestIfaEvent : IServerEvent
	{
		public void Fire()
		{
			Application.RequestAdvertisingIdentifierAsync(avc);
		}

		/// <summary>
		/// Does nothing when tracking is disabled and logs any error message. Only a non-empty
		/// identifier is sent.
		/// </summary>
		private static readonly Application.AdvertisingIdentifierCallback avc = delegate(string ifa, bool trackingEnabled, string errorMsg)
		{
			if (!trackingEnabled) return;

			if (!string.IsNullOrEmpty(errorMsg))
			{
				Debug.LogError(errorMsg);
				return;
			}
			if (!string.IsNullOrEmpty(ifa)) new SetDeviceIfa(ifa).Run();
		};
	}
}
