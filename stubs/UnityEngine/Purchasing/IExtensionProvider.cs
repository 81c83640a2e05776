// Stand-in for Unity IAP (UnityEngine.Purchasing): only what the game calls. See ../../README.md.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
    }
}
