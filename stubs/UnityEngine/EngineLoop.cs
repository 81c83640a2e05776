// Stand-in for the Unity engine (UnityEngine): not a Unity type, the host's hook into the engine's frame. See ../README.md.
namespace UnityEngine
{
    public static class EngineLoop
    {
        // One frame: time advances, due Invokes run, coroutines resume, then what Destroy asked for is destroyed.
        public static void RunFrame(float unscaledDeltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += unscaledDeltaTime;
            MonoBehaviour.RunInvokes();
            Coroutine.StepAll();
            Object.FlushDestroyed();
        }
    }
}
