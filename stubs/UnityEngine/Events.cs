// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<Delegate> calls = new List<Delegate>();
        // The first calls are persistent, as if wired in the Inspector: a copy made by Instantiate
        // holds its source's listeners as persistent ones, which RemoveListener and
        // RemoveAllListeners leave in place, as Unity does.
        int persistentCount;

        internal void MakePersistent() { persistentCount = calls.Count; }
        protected void Add(Delegate call) { calls.Add(call); }

        protected void Remove(Delegate call)
        {
            // Only the last matching runtime listener is removed. Unity removes every matching
            // runtime listener, so a listener added twice needs two RemoveListener calls in this
            // stub but one in Unity.
            int i = calls.LastIndexOf(call);
            if (i >= persistentCount) calls.RemoveAt(i);
        }

        public void RemoveAllListeners() { calls.RemoveRange(persistentCount, calls.Count - persistentCount); }

        protected void InvokeAll(Action<Delegate> invoke)
        {
            foreach (Delegate call in calls.ToArray()) invoke(call);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { InvokeAll(c => ((UnityAction)c)()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { InvokeAll(c => ((UnityAction<T0>)c)(arg0)); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(c => ((UnityAction<T0, T1>)c)(arg0, arg1)); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokeAll(c => ((UnityAction<T0, T1, T2>)c)(arg0, arg1, arg2)); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { InvokeAll(c => ((UnityAction<T0, T1, T2, T3>)c)(arg0, arg1, arg2, arg3)); }
    }
}
