// Stand-in for Unity's Component, Behaviour and MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                if (this is MonoBehaviour mb)
                    Host.UpdateState(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, awaking, isOn, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Start(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Host.Method(GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Start((IEnumerator)m.Invoke(this, null), methodName);
        }

        private Coroutine Start(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, methodName = methodName };
            co.stack.Push(routine);
            Host.Routines.Add(co);
            Host.Step(co);
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in Host.Routines)
            {
                if (co.owner == (object)this && co.methodName == methodName)
                    co.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Host.Routines)
            {
                if (co.owner == (object)this)
                    co.done = true;
            }
        }

        /// <summary>
        /// The delay is measured on Host.now, which advances a fixed 1/30 second each Frame, unlike
        /// Unity, where game time follows the real length of each frame and Time.timeScale.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Host.Invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Host.now + time });
        }

        public void CancelInvoke(string methodName)
        {
            Host.Invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int resumeFrame;
        internal double until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
