/*
 * Fetches by GET the url from getPay3Url; no fields are sent.
 */
namespace drataVio.core.actions
{
    public sealed class GetPay3Url : AbstractAction<GetPay3Url.Result>
    {
        public GetPay3Url() : base("getPay3Url", HttpMethod.Get)
        {
        }

        public sealed class Result : AResult
        {
            public string url;
        }
    }
}
