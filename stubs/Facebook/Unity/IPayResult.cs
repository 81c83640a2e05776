// Stand-in for the Facebook SDK for Unity (Facebook.Unity): nobody is logged in, a login answers cancelled, app events are written to the console.
namespace Facebook.Unity
{
    public interface IPayResult
    {
    }
}
