// Stand-in for UnityEngine.Events (UnityEvent, UnityAction) and UnityEditor.Events.UnityEventTools (the Unity engine is not here).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    // Persistent calls are what a scene or prefab file would hold: (target, method, arguments).
    // Instantiate copies them with the target remapped; runtime listeners are not copied.
    [Serializable]
    public abstract class UnityEventBase
    {
        internal sealed class PersistentCall
        {
            public object target;
            public MethodInfo method;
            public object[] args;
        }

        internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

        internal void AddPersistent(Delegate call, object[] args)
        {
            if (call == null)
            {
                throw new ArgumentNullException(nameof(call));
            }
            if (!call.Method.IsStatic && !(call.Target is Object))
            {
                throw new ArgumentException("Could not register callback " + call.Method.Name + " on " + call.Target
                    + ". The class " + call.Target?.GetType().Name + " does not derive from UnityEngine.Object");
            }
            persistentCalls.Add(new PersistentCall { target = call.Target, method = call.Method, args = args });
        }

        // A copy of this event with its persistent calls, targets passed through remap.
        internal UnityEventBase CloneWith(Func<object, object> remap)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall pc in persistentCalls)
            {
                copy.persistentCalls.Add(new PersistentCall { target = remap(pc.target), method = pc.method, args = pc.args });
            }
            return copy;
        }

        // Calls whose target object was destroyed are skipped, as Unity does.
        internal static bool Allowed(object target)
        {
            return !(target is Object o) || o != null;
        }

        protected void InvokePersistent()
        {
            foreach (PersistentCall pc in persistentCalls.ToArray())
            {
                if (!Allowed(pc.target))
                {
                    continue;
                }
                try
                {
                    pc.method.Invoke(pc.target, pc.args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            // Only the first equal listener is removed in this stub, unlike Unity, which removes
            // every runtime listener with the same target and method.
            calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in calls.ToArray())
            {
                if (Allowed(call.Target))
                {
                    call();
                }
            }
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.AddPersistent(call, new object[0]);
        }

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
        {
            unityEvent.AddPersistent(call, new object[] { argument });
        }
    }
}
