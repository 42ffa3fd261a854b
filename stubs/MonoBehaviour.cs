// Stand-in for the game engine's MonoBehaviour: message methods (Awake, OnEnable, Start, Update, ...)
// are found by name whatever their access, the most derived declaration winning, and called by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine);

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabled) Send("OnEnable");
        }

        internal void Sleep()
        {
            if (awoken && enabled) Send("OnDisable");
            Scheduler.Stop(this);
        }

        internal override void EnabledChanged()
        {
            if (awoken && gameObject.activeInHierarchy) Send(enabled ? "OnEnable" : "OnDisable");
        }

        internal void CallStart()
        {
            started = true;
            if (Send("Start") is IEnumerator routine) StartCoroutine(routine);
        }

        /// <summary>Calls the message if the script has it; an exception is logged, as the engine does.</summary>
        internal object Send(string message, params object[] args)
        {
            MethodInfo method = Find(GetType(), message);
            if (method == null) return null;
            try
            {
                return method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Engine.Fail(e.InnerException);
                return null;
            }
        }

        static MethodInfo Find(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == message && m.GetParameters().Length <= 1) { found = m; break; }
            return messages[(type, message)] = found;
        }
    }
}
