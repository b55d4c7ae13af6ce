// Stand-in for UnityEngine.Events (Unity engine, not available here): UnityAction delegates and UnityEvents with listeners, cloned by Instantiate.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal List<Delegate> m_Calls = new List<Delegate>();

        public void RemoveAllListeners() => m_Calls.Clear();

        internal void AddCall(Delegate call) => m_Calls.Add(call);

        // For Instantiate: a copy whose listeners on objects of the copied hierarchy point at the copies.
        internal UnityEventBase Clone(IDictionary<object, object> remap)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.m_Calls = new List<Delegate>();
            // Listeners added with AddListener are carried into the copy here and retargeted to
            // the copied objects; Unity does not serialize such runtime listeners, so an
            // instantiated copy starts without them.
            foreach (Delegate call in m_Calls) copy.m_Calls.Add(Rebind(call, remap));
            return copy;
        }

        private static Delegate Rebind(Delegate call, IDictionary<object, object> remap)
        {
            object target = call.Target;
            if (target == null) return call;
            if (remap.TryGetValue(target, out object mapped))
                return Delegate.CreateDelegate(call.GetType(), mapped, call.Method);
            object closure = RemapClosure(target, remap, 0);
            return ReferenceEquals(closure, target) ? call : Delegate.CreateDelegate(call.GetType(), closure, call.Method);
        }

        // A lambda's captured variables: a copy of the closure with its Objects (and listeners) of the copied hierarchy remapped.
        private static object RemapClosure(object closure, IDictionary<object, object> remap, int depth)
        {
            Type type = closure.GetType();
            if (depth > 3 || !type.IsDefined(typeof(CompilerGeneratedAttribute), false)) return closure;
            object copy = null;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object value = f.GetValue(closure);
                if (value == null) continue;
                object replaced = remap.TryGetValue(value, out object m) ? m
                    : value is Delegate call ? Rebind(call, remap) : RemapClosure(value, remap, depth + 1);
                if (ReferenceEquals(replaced, value)) continue;
                copy ??= CloneShallow(closure);
                f.SetValue(copy, replaced);
            }
            return copy ?? closure;
        }

        private static readonly MethodInfo s_MemberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static object CloneShallow(object o) => s_MemberwiseClone.Invoke(o, null);
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void Invoke()
        {
            foreach (Delegate call in m_Calls.ToArray()) ((UnityAction)call)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in m_Calls.ToArray()) ((UnityAction<T0>)call)(arg0);
        }
    }
}
