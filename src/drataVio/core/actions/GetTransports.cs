/*
 * Builds the field-less "getTransports" GET request; its result lists transport entries, each with
 * a result string, ware type, amount and timestamp.
 */
using System;

namespace drataVio.core.actions
{
    public sealed class GetTransports : AbstractAction<GetTransports.Result>
    {
        public GetTransports() : base("getTransports", HttpMethod.Get)
        {
        }

        public sealed class TransportEntry
        {
            public string result;
            public string wareType;
            public int amount;
            public DateTime dt;
        }

        public sealed class Result : AResult
        {
            public TransportEntry[] transports;
        }
    }
}
