/*
 * Browser-side token record, kept as JSON under one DataStore key instead of a file. It stores no
 * device model, so IsSameDevice is always true and DeviceIdentifier returns any non-empty stored
 * token.
 */
using Newtonsoft.Json;

namespace drataVio.core
{
    public sealed class DeviceIdentifierStorageWebGL : DeviceIdentifierStorageInterface
    {
        const string STORAGE_KEY = "deviceIdentifier";

        public string token = string.Empty;
        public string udidType = string.Empty;
        public string udid = string.Empty;
        public string clientVersion = string.Empty;

        public DeviceIdentifierStorageWebGL()
        {

        }

        public static DeviceIdentifierStorageWebGL TryReadLocalStorage()
        {
            var storedStorage = DataStore.GetString(STORAGE_KEY, string.Empty);

            // An empty value, as Delete leaves behind, means no record and gives a fresh one.
            if (string.IsNullOrEmpty(storedStorage))
            {
                return new DeviceIdentifierStorageWebGL();
            }

            try
            {
                // Malformed JSON throws here; the catch logs it and falls back to an empty record
                // instead of failing the caller.
                return JsonConvert.DeserializeObject<DeviceIdentifierStorageWebGL>(storedStorage);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError(e);

                return new DeviceIdentifierStorageWebGL();
            }
        }

        public bool MaybeUpdate(DeviceIdentifier deviceIdentifier, string newToken)
        {
            // Same change test as the file storage: if all four values are equal, nothing is
            // written and false is returned.
            if (token == newToken
                && udidType == deviceIdentifier.GetUdidType()
                && udid == deviceIdentifier.GetUdid()
                && clientVersion == App.APP_VERSION)
            {
                return false;
            }

            token = newToken;
            udidType = deviceIdentifier.GetUdidType();
            udid = deviceIdentifier.GetUdid();
            clientVersion = App.APP_VERSION;

            DataStore.SetString(STORAGE_KEY, JsonConvert.SerializeObject(this));

            return true;
        }

        public void Delete()
        {
            // Writes an empty string instead of removing the key, which TryReadLocalStorage treats
            // as no record.
            DataStore.SetString(STORAGE_KEY, string.Empty);
        }

        public bool IsSameDevice()
        {
            return true;
        }

        public string GetToken()
        {
            return token;
        }
    }
}
