/*
 * Wraps an HTTP method name. Get and Post are shared instances, and ToString returns the name, so
 * Post prints "POST".
 */
namespace drataVio.core
{
    public class HttpMethod
    {
        private readonly string _name;

        public HttpMethod (string _name)
        {
            this._name = _name;
        }

        public static readonly HttpMethod Get = new HttpMethod("GET");
        public static readonly HttpMethod Post = new HttpMethod("POST");

        public override string ToString ()
        {
            return _name;
        }
    }
}
