// Stand-in for the Unity engine (UnityEngine): not a Unity type, the host's hook into the engine's frame. See the README.
using System;
using System.Linq;
using System.Text;
using BestHTTP.SocketIO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static bool quitRequested;

        public static bool HasQuit { get; private set; }

        // One frame, in Unity's order: time advances, socket callbacks run, Start, Update, due Invokes, coroutines resume,
        // LateUpdate (a pressed key is released), then what Destroy asked for is destroyed (and, if Application.Quit was called, the application quits).
        public static void RunFrame(float unscaledDeltaTime)
        {
            if (HasQuit) return;
            Time.frameCount++;
            Time.deltaTime = unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += unscaledDeltaTime;
            SocketManager.DispatchQueued();
            LifeCycle.RunStarts();
            LifeCycle.RunEnabled(LifeCycle.Msg.Update);
            MonoBehaviour.RunInvokes();
            Coroutine.StepAll();
            LifeCycle.RunEnabled(LifeCycle.Msg.LateUpdate);
            Input.pressedKey = KeyCode.None;
            Object.FlushDestroyed();
            if (quitRequested) Quit();
        }

        // A root GameObject as a scene holds it: all components added, then filled, then (if active) awoken.
        public static GameObject Build(string name, bool active, params Type[] components)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.AddComponents(0, components);
            go.SetActive(active);
            return go;
        }

        // The types whose objects the scene holds as prefab instances (declared before it is built): what their fields refer
        // to stands in the instance or holds it, as with a prefab made for a field.
        public static void HoldAsInstances(params Type[] types) => FieldFiller.instanceTypes.AddRange(types);

        public static void Pause(bool paused) => LifeCycle.Broadcast(LifeCycle.Msg.OnApplicationPause, paused);

        // OnApplicationQuit to every behaviour, Application.quitting, then every scene is unloaded (OnDisable, OnDestroy).
        public static void Quit()
        {
            if (HasQuit) return;
            HasQuit = true;
            LifeCycle.Broadcast(LifeCycle.Msg.OnApplicationQuit);
            Application.RaiseQuitting();
            foreach (var root in Roots().ToArray()) Object.DestroyImmediate(root);
        }

        // The active hierarchy as text: each active GameObject's path, then the text of its active Text and InputField components.
        public static string DumpHierarchy()
        {
            var sb = new StringBuilder();
            foreach (var root in Roots()) Dump(root, "", sb);
            return sb.ToString();
        }

        static System.Collections.Generic.IEnumerable<GameObject> Roots() =>
            SceneManager.loaded.Append(SceneManager.dontDestroyOnLoad).SelectMany(s => s.GetRootGameObjects());

        static void Dump(GameObject go, string parent, StringBuilder sb)
        {
            if (!go.activeSelf) return;
            var path = parent + go.name;
            sb.Append(path);
            foreach (var c in go.components)
                if (c is Text t && t.isActiveAndEnabled) Quote(t.text, sb);
                else if (c is InputField f && f.isActiveAndEnabled) Quote(f.text, sb);
            sb.Append('\n');
            foreach (var child in go.transform.children) Dump(child.gameObject, path + "/", sb);
        }

        static void Quote(string text, StringBuilder sb) =>
            sb.Append(" \"").Append(text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n")).Append('"');
    }
}
