// Stand-in for the Unity engine's UnityEvents: runtime listeners, and persistent calls (target + method name) that follow Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events keep two lists: persistent calls, found by reflection from a method name on the
    /// target and its base types and given either their fixed arguments or the event's, and runtime
    /// delegates. Invoke runs the persistent calls first, then a snapshot of the runtime listeners.
    /// CloneWithMap copies only the persistent calls, swapping targets and Object arguments found
    /// in the map.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase : ICloneWithMap
    {
        class PersistentCall
        {
            public Object target;
            public string methodName;
            public object[] arguments;
        }

        List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] readonly List<Delegate> runtimeCalls = new List<Delegate>();

        /// <summary>Adds a call wired as in a scene: the method of that name on the target, given the
        /// event's arguments (or the fixed arguments here, when given).</summary>
        public void AddPersistentListener(Object target, string methodName, params object[] arguments)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, arguments = arguments.Length > 0 ? arguments : null });
        }

        protected void AddCall(Delegate call) { if (call != null) runtimeCalls.Add(call); }
        protected void RemoveCall(Delegate call) { runtimeCalls.RemoveAll(c => c.Equals(call)); }
        public void RemoveAllListeners() { runtimeCalls.Clear(); }

        // Runs the persistent calls, then hands back the runtime listeners of this moment.
        protected List<Delegate> Calls(object[] args)
        {
            foreach (var p in persistentCalls.ToList())
            {
                if (p.target == null) continue;
                var callArgs = p.arguments ?? args;
                var method = FindMethod(p.target.GetType(), p.methodName, callArgs.Length) ?? FindMethod(p.target.GetType(), p.methodName, 0);
                if (method == null) { Debug.LogError("UnityEvent: no method " + p.methodName + " on " + p.target.name); continue; }
                try { method.Invoke(p.target, method.GetParameters().Length == 0 ? null : callArgs); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
            }
            return runtimeCalls.ToList();
        }

        static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters && !x.IsGenericMethodDefinition);
                if (m != null) return m;
            }
            return null;
        }

        object ICloneWithMap.CloneWithMap(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var p in persistentCalls)
            {
                object mapped;
                var target = p.target != null && map.TryGetValue(p.target, out mapped) ? (Object)mapped : p.target;
                var arguments = p.arguments?.Select(a => a is Object o && map.TryGetValue(o, out mapped) ? mapped : a).ToArray();
                copy.persistentCalls.Add(new PersistentCall { target = target, methodName = p.methodName, arguments = arguments });
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { foreach (UnityAction call in Calls(new object[0])) call(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in Calls(new object[] { arg0 })) call(arg0); }
    }
}
