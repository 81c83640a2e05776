// Stand-in for Unity IAP (UnityEngine.Purchasing): only what the game calls. See the README.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
    }
}
