// Stand-in for UnityEngine.Events: listeners kept in order and called on Invoke.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase { }

    /// <summary>
    /// Only runtime listeners exist here, while Unity's events also call listeners set in the
    /// Inspector, which RemoveAllListeners leaves in place.
    /// </summary>
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { _calls.Add(call); }
        public void RemoveAllListeners() { _calls.Clear(); }
        public void Invoke() { foreach (var c in _calls.ToList()) c(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { _calls.Add(call); }
        public void RemoveAllListeners() { _calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (var c in _calls.ToList()) c(arg0); }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        List<UnityAction<T0, T1>> _calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) { _calls.Add(call); }
        public void RemoveAllListeners() { _calls.Clear(); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (var c in _calls.ToList()) c(arg0, arg1); }
    }
}
