/*
 * Keeps the token only in memory. MaybeUpdate always stores it and returns true, every device
 * counts as the same, and Delete does nothing.
 */
namespace drataVio.core
{
    public sealed class DeviceIdentifierStorageDummy : DeviceIdentifierStorageInterface
    {
        private string token = string.Empty;

        public DeviceIdentifierStorageDummy()
        {

        }

        public bool MaybeUpdate(DeviceIdentifier deviceIdentifier, string newToken)
        {
            token = newToken;
            return true;
        }

        public bool IsSameDevice()
        {
            return true;
        }

        public string GetToken()
        {
            return token;
        }

        public void Delete()
        {

        }
    }
}
