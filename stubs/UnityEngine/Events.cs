// Stand-in for Unity's events (UnityEngine.Events): UnityEvent with inspector-wired persistent calls and runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Only three modes exist here. Unity's enum also has Object, Int, Float and Bool modes, whose
    /// fixed arguments this stub cannot carry.
    /// </summary>
    public enum PersistentListenerMode
    {
        EventDefined,
        Void,
        String
    }

    [Serializable]
    public class PersistentCall
    {
        [SerializeField] internal Object target;
        [SerializeField] internal string methodName;
        [SerializeField] internal PersistentListenerMode mode;
        [SerializeField] internal string stringArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] Delegate m_Calls;

        public int GetPersistentEventCount() => m_PersistentCalls.Count;

        public void AddPersistentCall(Object target, string method, PersistentListenerMode mode = PersistentListenerMode.EventDefined, string stringArg = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = method, mode = mode, stringArgument = stringArg });
        }

        protected void AddCall(Delegate call) => m_Calls = Delegate.Combine(m_Calls, call);

        protected Delegate Calls => m_Calls;

        protected void InvokePersistent(object[] args)
        {
            foreach (PersistentCall c in m_PersistentCalls.ToArray())
            {
                if (c.target == null)
                {
                    continue;
                }
                object[] a = c.mode == PersistentListenerMode.Void ? new object[0]
                    : c.mode == PersistentListenerMode.String ? new object[] { c.stringArgument } : args;
                Host.Call(c.target, c.methodName, a);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            (Calls as UnityAction)?.Invoke();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            (Calls as UnityAction<T0>)?.Invoke(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddCall(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent(new object[] { arg0, arg1 });
            (Calls as UnityAction<T0, T1>)?.Invoke(arg0, arg1);
        }
    }
}
