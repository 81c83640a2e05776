// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        class Invocation { public MonoBehaviour target; public string method; public float at, repeat; }
        static readonly List<Invocation> invocations = new List<Invocation>();

        [System.NonSerialized] internal bool awoken, started, enabledState, dying;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (gameObject != null && !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return new Coroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        internal override void DestroyNow()
        {
            if (destroyed) return;
            dying = true;
            LifeCycle.Reconcile(this);
            if (awoken) LifeCycle.Send(this, LifeCycle.Msg.OnDestroy);
            Coroutine.StopAll(this);
            base.DestroyNow();
        }

        public void Invoke(string methodName, float time) => invocations.Add(new Invocation { target = this, method = methodName, at = Time.time + time, repeat = -1f });

        /// <summary>
        /// A repeat rate of zero or less gives a single call here. Unity rejects such a rate with
        /// an exception.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invocations.Add(new Invocation { target = this, method = methodName, at = Time.time + time, repeat = repeatRate });

        // The frame loop's step: calls the invocations that are due, by reflection as Unity does.
        internal static void RunInvokes()
        {
            invocations.RemoveAll(i => i.target == null);
            foreach (var i in invocations.ToArray())
            {
                if (i.at > Time.time || i.target == null || !invocations.Contains(i)) continue;
                if (i.repeat > 0f) i.at += i.repeat; else invocations.Remove(i);
                var m = i.target.GetType().GetMethod(i.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called."); continue; }
                try { m.Invoke(i.target, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }
}
