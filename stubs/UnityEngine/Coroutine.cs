// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object waitingFor;
        float resumeAt;
        int steppedFrame;
        bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            running.Add(this);
            Advance();
        }

        internal override bool Ready => done;

        internal void Stop()
        {
            done = true;
            running.Remove(this);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in running.ToArray()) if (c.owner == owner) c.Stop();
        }

        // The frame loop's step: resumes, once a frame, every coroutine whose yield instruction lets it go on.
        // A coroutine stops when its owner is destroyed or its GameObject inactive, as in Unity.
        internal static void StepAll()
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner == null || c.owner.gameObject != null && !c.owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
                if (c.steppedFrame == Time.frameCount || Time.time < c.resumeAt) continue;
                if (c.waitingFor is YieldInstruction y && !y.Ready) continue;
                c.Advance();
            }
        }

        void Advance()
        {
            steppedFrame = Time.frameCount;
            try
            {
                if (!routine.MoveNext())
                {
                    // As in Unity, a coroutine waiting for this one goes on at once.
                    Stop();
                    foreach (var c in running.ToArray()) if (c.waitingFor == this && !c.done) c.Advance();
                    return;
                }
            }
            catch (Exception e)
            {
                Stop();
                Debug.LogException(e);
                return;
            }
            var y = routine.Current;
            resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
            waitingFor = y is IEnumerator nested ? owner.StartCoroutine(nested) : y;
        }
    }
}
