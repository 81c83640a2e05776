/*
 * Declares a camera-shake contract that picks the shake by name.
 */
namespace animationExtensions
{
    public interface IAnimationCameraShaker
    {
        void ShakeCam(string name);
    }
}
