/*
 * File-backed record of the last token saved for this device, with the identifier, app version and
 * device model it was saved under. TryReadFromFile loads it or starts empty, and MaybeUpdate
 * rewrites the file only when something changed. IsSameDevice lets DeviceIdentifier refuse a token
 * saved on another model.
 */
namespace drataVio.core
{
    public sealed class DeviceIdentifierStorage : DeviceIdentifierStorageInterface
    {
        const string FILE_NAME = "deviceIdentifier.data";

        public string token = string.Empty;
        public string udidType = string.Empty;
        public string udid = string.Empty;
        public string clientVersion = string.Empty;
        public string deviceModel = string.Empty;

        public DeviceIdentifierStorage()
        {

        }

        public static DeviceIdentifierStorage TryReadFromFile()
        {
            return new FileSerializer<DeviceIdentifierStorage>().Load(FILE_NAME)
                   ?? new DeviceIdentifierStorage();
        }

        public bool MaybeUpdate(DeviceIdentifier deviceIdentifier, string newToken)
        {
            // The device model is not compared, so a model change alone leaves the file untouched
            // and returns false.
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
            deviceModel = UnityEngine.SystemInfo.deviceModel;

            new FileSerializer<DeviceIdentifierStorage>().Save(FILE_NAME, this);

            return true;
        }

        public void Delete()
        {
            FileSerializer.Delete(FILE_NAME);
        }

        public bool IsSameDevice()
        {
            // A fresh record has an empty model, so it reports a different device until
            // MaybeUpdate has stored one.
            return !string.IsNullOrEmpty(deviceModel)
                && deviceModel == UnityEngine.SystemInfo.deviceModel;
        }

        public string GetToken()
        {
            return token;
        }
    }
}
