// Stand-in for Unity's GameObject: name, layer, tag, active flags and its components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keep;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Host.Roots.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return active && !destroyed && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Host.Refresh(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
                Host.Live.Add(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null)
                        AddComponent(needed);
                }
            }
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is MonoBehaviour mb)
                Host.UpdateState(mb);
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                    return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                    found.Add(t);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (activeInHierarchy)
            {
                T own = GetComponent<T>();
                if (own != null)
                    return own;
            }
            foreach (Transform child in transform.children.ToArray())
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>
        /// Any tag, defined or not, gives null when no active object carries it, unlike Unity,
        /// which throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject root in Host.Roots.ToArray())
            {
                GameObject found = FindTagged(root, tag);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static GameObject FindTagged(GameObject go, string tag)
        {
            if (!go.activeInHierarchy)
                return null;
            if (go.tag == tag)
                return go;
            foreach (Transform child in go.transform.children)
            {
                GameObject found = FindTagged(child.gameObject, tag);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
