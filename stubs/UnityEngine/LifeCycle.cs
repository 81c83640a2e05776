// Stand-in for the Unity engine (UnityEngine): not a Unity type, the engine's calls of the behaviours' messages. See the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Messages are found by reflection on the runtime type and its bases, public or not, and cached per type.
    // An exception in a message is logged and the frame goes on, as in Unity.
    internal static class LifeCycle
    {
        internal enum Msg { Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit }

        static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
        static readonly List<MonoBehaviour> enabledList = new List<MonoBehaviour>();
        static readonly List<GameObject> queued = new List<GameObject>();
        static int batch;

        static MethodInfo[] Messages(Type type)
        {
            if (messages.TryGetValue(type, out var ms)) return ms;
            var names = (Msg[])Enum.GetValues(typeof(Msg));
            ms = new MethodInfo[names.Length];
            foreach (var m in names)
            {
                var args = m == Msg.OnApplicationPause ? new[] { typeof(bool) } : Type.EmptyTypes;
                for (var t = type; ms[(int)m] == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    ms[(int)m] = t.GetMethod(m.ToString(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            }
            return messages[type] = ms;
        }

        internal static void Send(MonoBehaviour b, Msg msg, params object[] args)
        {
            var m = Messages(b.GetType())[(int)msg];
            if (m == null) return;
            try
            {
                if (m.Invoke(b, args.Length == 0 ? null : args) is IEnumerator routine && msg == Msg.Start) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // Changes made while a batch is open (components added, fields filled, objects copied) take effect at its end,
        // as a scene or prefab is loaded whole before the first Awake.
        internal static void Begin() => batch++;

        internal static void End()
        {
            if (--batch > 0) return;
            var gos = queued.ToArray();
            queued.Clear();
            foreach (var go in gos) Refresh(go);
        }

        internal static bool Live(GameObject go) => !go.destroyed && !go.dying && go.activeInHierarchy && go.scene.IsValid();

        // Brings the behaviours of go and its active children in line with their activation: Awake, OnEnable, OnDisable.
        internal static void Refresh(GameObject go)
        {
            if (batch > 0) { if (!queued.Contains(go)) queued.Add(go); return; }
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b) Reconcile(b);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Refresh(child.gameObject);
        }

        internal static void Reconcile(MonoBehaviour b)
        {
            var go = b.gameObject;
            if (b.destroyed || go == null) return;
            if (!b.awoken && !b.dying && Live(go))
            {
                b.awoken = true;
                Send(b, Msg.Awake);
            }
            var on = !b.destroyed && !b.dying && b.enabled && Live(go);
            if (on == b.enabledState) return;
            b.enabledState = on;
            if (on)
            {
                enabledList.Add(b);
                Send(b, Msg.OnEnable);
            }
            else
            {
                enabledList.Remove(b);
                Send(b, Msg.OnDisable);
                if (!Live(go) || b.dying) Coroutine.StopAll(b);
            }
        }

        // Start once, before the first Update of an enabled behaviour; what those Starts enable starts in the same frame.
        internal static void RunStarts()
        {
            for (var due = Due(); due.Count > 0; due = Due())
                foreach (var b in due)
                    if (b.enabledState && !b.started)
                    {
                        b.started = true;
                        Send(b, Msg.Start);
                    }
        }

        static List<MonoBehaviour> Due() => enabledList.FindAll(b => !b.started);

        internal static void RunEnabled(Msg msg)
        {
            foreach (var b in enabledList.ToArray())
                if (b.enabledState && b.started) Send(b, msg);
        }

        internal static void Broadcast(Msg msg, params object[] args)
        {
            foreach (var o in Object.live.ToArray())
                if (o is MonoBehaviour b && b.awoken && !b.destroyed && Live(b.gameObject)) Send(b, msg, args);
        }
    }
}
