/*
 * Lists the user's registered devices by GET. Each device gives a name, a model, a platform and
 * the token that DeleteDevice needs.
 */
using UnityEngine;

namespace drataVio.core.actions
{
    public sealed class GetDevices : AbstractAction<GetDevices.Result>
    {
        public GetDevices() : base("getDevices", HttpMethod.Get)
        {
        }

        public sealed class UserDevice
        {
            public string name;
            public string model;
            /// <summary>
            /// Typed as Unity's RuntimePlatform enum.
            /// </summary>
            public RuntimePlatform platformID;
            public string token;
        }

        public sealed class Result : AResult
        {
            public UserDevice[] devices;
        }
    }
}
