// Stand-in for Unity's player loop: scenes, frames, the script lifecycle, coroutines, Invoke and end-of-frame work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        public static List<GameObject> Roots = new List<GameObject>();

        /// <summary>
        /// Each Frame advances the clock by this fixed step, so waits and invokes count frames,
        /// unlike Unity, where game time follows each frame's real duration.
        /// </summary>
        internal const double FrameTime = 1.0 / 30.0;
        internal static readonly List<MonoBehaviour> Live = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Routines = new List<Coroutine>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static string pendingLevel;
        internal static int suspend, frameCount;
        internal static double now, levelStart;
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
        }

        public static void LoadScene(string name)
        {
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded");
                return;
            }
            foreach (GameObject root in Roots.ToArray())
            {
                if (!root.keep)
                    DestroyNow(root);
            }
            suspend++;
            try
            {
                build();
            }
            finally
            {
                suspend--;
            }
            levelStart = now;
            foreach (MonoBehaviour mb in Live.ToArray())
                UpdateState(mb);
            Live.RemoveAll(mb => mb.destroyed);
        }

        public static void Frame()
        {
            frameCount++;
            now = frameCount * FrameTime;
            foreach (MonoBehaviour mb in Live.ToArray())
            {
                if (!mb.destroyed && mb.isOn && !mb.started)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine && !mb.destroyed && mb.gameObject.activeInHierarchy)
                        mb.StartCoroutine(routine);
                }
            }
            RunAll("Update");
            foreach (Coroutine co in Routines.ToArray())
            {
                if (!co.done && co.resumeFrame <= frameCount && Ready(co.wait, co.until))
                    Step(co);
            }
            Routines.RemoveAll(co => co.done);
            foreach (Invocation inv in Invokes.ToArray())
            {
                if (inv.at <= now + 1e-6 && Invokes.Remove(inv) && !inv.owner.destroyed)
                    Call(inv.owner, inv.method);
            }
            RunAll("LateUpdate");
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                    DestroyNow(o);
            }
            Live.RemoveAll(mb => mb.destroyed);
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
        }

        /// <summary>
        /// Only enabled behaviours receive the call, and a missing receiver is passed over in
        /// silence, whereas Unity's SendMessage also reaches disabled scripts and by default logs
        /// an error when nothing receives it.
        /// </summary>
        public static void Send(GameObject go, string method, object arg = null)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb.enabled || mb.destroyed)
                    continue;
                MethodInfo m = Method(mb.GetType(), method, 1) ?? Method(mb.GetType(), method, 0);
                if (m != null)
                    Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Live.ToArray())
            {
                if (mb.awoken && !mb.destroyed)
                    Call(mb, "OnApplicationPause", true);
            }
            foreach (MonoBehaviour mb in Live.ToArray())
            {
                if (mb.awoken && !mb.destroyed)
                    Call(mb, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }

        private static void RunAll(string method)
        {
            foreach (MonoBehaviour mb in Live.ToArray())
            {
                if (!mb.destroyed && mb.isOn && mb.started)
                    Call(mb, method);
            }
        }

        internal static void Refresh(GameObject go)
        {
            var found = new List<MonoBehaviour>();
            Collect(go, found);
            foreach (MonoBehaviour mb in found)
                UpdateState(mb);
        }

        private static void Collect(GameObject go, List<MonoBehaviour> found)
        {
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb)
                    found.Add(mb);
            }
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, found);
        }

        internal static void UpdateState(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.awaking)
                return;
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken)
            {
                if (suspend > 0)
                    return;
                mb.awoken = mb.awaking = true;
                Call(mb, "Awake");
                mb.awaking = false;
                if (mb.destroyed)
                    return;
                active = mb.gameObject.activeInHierarchy;
            }
            bool on = active && mb.awoken && mb.enabled;
            if (on && !mb.isOn)
            {
                mb.isOn = true;
                Call(mb, "OnEnable");
            }
            else if (!on && mb.isOn)
            {
                mb.isOn = false;
                Call(mb, "OnDisable");
            }
            if (!active)
                mb.StopAllCoroutines();
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Component c in go.components.ToArray())
                    DestroyNow(c);
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                Transform parent = go.transform.parent;
                if ((object)parent != null)
                    parent.children.Remove(go.transform);
                else
                    Roots.Remove(go);
            }
            else if (obj is MonoBehaviour mb)
            {
                if (mb.isOn)
                {
                    mb.isOn = false;
                    Call(mb, "OnDisable");
                }
                mb.StopAllCoroutines();
                if (mb.awoken)
                    Call(mb, "OnDestroy");
                Invokes.RemoveAll(i => i.owner == (object)mb);
            }
            if (obj is Component comp && !(obj is Transform))
                comp.gameObject.components.Remove(comp);
            obj.destroyed = true;
        }

        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done)
                    return;
                if (!more)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = y;
                co.resumeFrame = frameCount + 1;
                if (y is WaitForSeconds w)
                    co.until = now + w.seconds;
                return;
            }
        }

        private static bool Ready(object wait, double until)
        {
            if (wait is WaitForSeconds)
                return now >= until - 1e-6;
            if (wait is WWW www)
                return www.Finish();
            if (wait is Coroutine other)
                return other.done;
            return true;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Method(mb.GetType(), name, args.Length);
            return m == null ? null : Invoke(mb, m, args.Length == 0 ? null : args);
        }

        private static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[(type, name, parameters)] = found;
            return found;
        }
    }
}
