// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> m_Calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call != null) m_Calls.Add(call);
        }

        protected void RemoveCall(Delegate call) => m_Calls.RemoveAll(c => c.Equals(call));

        public void RemoveAllListeners() => m_Calls.Clear();

        // A copy, so that listeners added or removed while invoking take effect from the next Invoke on.
        protected Delegate[] Calls() => m_Calls.ToArray();
    }
}
