// Stands in for Unity's engine: MonoBehaviour (messages by reflection, coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> methodCache = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

        static MethodInfo FindMethod(Type type, string name, object arg)
        {
            if (!methodCache.TryGetValue(type, out var byName))
            {
                byName = new Dictionary<string, List<MethodInfo>>();
                for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.GetParameters().Length > 1 || m.IsGenericMethodDefinition) continue;
                        if (!byName.TryGetValue(m.Name, out var list)) byName[m.Name] = list = new List<MethodInfo>();
                        list.Add(m);
                    }
                methodCache[type] = byName;
            }
            if (!byName.TryGetValue(name, out var found)) return null;
            MethodInfo best = null;
            foreach (MethodInfo m in found)
            {
                ParameterInfo[] p = m.GetParameters();
                if (arg != null && p.Length == 1 && p[0].ParameterType.IsInstanceOfType(arg)) return m;
                if (best == null && (p.Length == 0 || arg == null)) best = m;
            }
            return best ?? found[0];
        }

        // Calls a message method (any access) if the script has one; exceptions are logged as Unity does.
        internal bool Message(string name, object arg = null)
        {
            MethodInfo m = FindMethod(GetType(), name, arg);
            if (m == null) return false;
            if (Call(m, arg) is IEnumerator e) StartCoroutine(e);
            return true;
        }

        object Call(MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = FindMethod(GetType(), methodName, value);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Start(Call(m, value) as IEnumerator, methodName);
        }
        public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);

        Coroutine Start(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine, methodName = methodName };
            Coroutine.running.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Coroutine.running.ToArray())
                if (c.owner == this && c.methodName == methodName) c.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Coroutine.running.ToArray())
                if (ReferenceEquals(c.owner, this)) c.Stop();
        }

        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
        }
        internal static readonly List<Invocation> invocations = new List<Invocation>();


        public void Invoke(string methodName, float time) => invocations.Add(new Invocation { owner = this, method = methodName, due = Time.time + time });
        public void CancelInvoke() => invocations.RemoveAll(i => ReferenceEquals(i.owner, this));
        public void CancelInvoke(string methodName) => invocations.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);

        internal static void RunInvokes()
        {
            foreach (Invocation i in invocations.ToArray())
            {
                if (i.due > Time.time || !invocations.Contains(i)) continue;
                invocations.Remove(i);
                // A method name that the script lacks is skipped silently here, whereas Unity logs
                // an error saying the invoked method couldn't be called.
                i.owner.Message(i.method);
            }
        }

        internal override void Kill()
        {
            base.Kill();
            StopAllCoroutines();
            CancelInvoke();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly Dictionary<Type, PropertyInfo> isDoneCache = new Dictionary<Type, PropertyInfo>();

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Coroutine parent;
        internal object wait;
        internal float resumeAt;
        internal int resumeFrame;

        internal void Stop()
        {
            done = true;
            running.Remove(this);
        }

        // Runs the routine to its next yield; nested routines and finished waits go on at once.
        internal void Step()
        {
            while (!done)
            {
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); more = false; }
                if (done) return;
                if (!more)
                {
                    Stop();
                    if (parent != null && !parent.done && parent.wait == this) parent.Step();
                    return;
                }
                wait = routine.Current;
                resumeFrame = Time.frameCount + 1;
                if (wait is IEnumerator e) wait = owner.StartCoroutine(e);
                if (wait is Coroutine child)
                {
                    if (!child.done) { child.parent = this; return; }
                    continue;
                }
                if (wait is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool IsDone(object o)
        {
            Type t = o.GetType();
            if (!isDoneCache.TryGetValue(t, out PropertyInfo p))
                isDoneCache[t] = p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
            return p == null || p.PropertyType != typeof(bool) || (bool)p.GetValue(o);
        }

        // The coroutine phase after Update: yield null, WaitForSeconds, and objects with isDone.
        internal static void RunPhase()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || Time.frameCount < c.resumeFrame) continue;
                object w = c.wait;
                if (w is WaitForEndOfFrame || w is Coroutine) continue;
                if (w is WaitForSeconds && Time.time < c.resumeAt) continue;
                // Any yielded object with a public bool isDone property is held here until that
                // property turns true. Unity gives that treatment only to its own yield
                // instructions, such as AsyncOperation, and resumes other yielded objects after
                // one frame.
                if (w != null && !(w is WaitForSeconds) && !IsDone(w)) continue;
                c.Step();
            }
        }

        internal static void RunWaiting<T>()
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && c.wait is T) c.Step();
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
