/*
 * Sends "reportClientError" with the messages dictionary packed into one JSON object string field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace drataVio.core.actions
{
    public sealed class ReportClientError : AbstractAction<DefaultResult>
    {
        public ReportClientError(Dictionary<string, string> messages) : base("reportClientError")
        {
            AddField("messages", JsonConvert.SerializeObject(messages));
        }
    }
}
