/*
 * Fetches the news by GET; no fields are sent. Result.IsEmpty tells a reply with no news apart
 * from real content.
 */
namespace drataVio.core.actions
{
    public sealed class GetNews : AbstractAction<GetNews.Result>
    {
        public GetNews() : base("getNews", HttpMethod.Get)
        {
        }

        public sealed class Result : AResult
        {
            public string title;
            public string message;
            public System.DateTime? dt;

            /// <summary>
            /// True only when title, message and dt are all absent; any one of them present makes
            /// it non-empty.
            /// </summary>
            public bool IsEmpty()
            {
                return title == null && message == null && !dt.HasValue;
            }
        }
    }
}
