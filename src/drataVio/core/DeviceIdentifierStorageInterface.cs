using System;
using System.Linq;

namespace drataVio.core
{
	/// <summary>
	/// After Delete, GetToken returns an empty string and IsSameDevice returns False until
	/// MaybeUpdate stores a token again.
	/// </summary>
	public interface DeviceIdentifierStorageInterface
	{
		/// Sets stored identifier to  newToken if the Token returned by DeviceIdentifier.GetToken() differs from the stored token value.
		/// Returns True if stored token was set to new one.
		Boolean MaybeUpdate(DeviceIdentifier deviceIdentifier, String newToken);

		/// Returns True if deviceIdentifier was not renovated on this device.
		/// False if either stored Token does not match deviceIdentifier.GetToken() or no stored token exists.
		Boolean IsSameDevice();

		/// Returns stored device identifier.
		/// If no identifier has been stored returns empty string.
		String GetToken();

		/// Clears stored token, next fail to recognize device
		void Delete();
	}
}
