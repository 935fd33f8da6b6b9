// Stand-in for Unity's Object: a name, null-equality once destroyed, Instantiate/Destroy/DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        private static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go)
                return CloneTree(go);
            if (original is Component c)
            {
                GameObject clone = CloneTree(c.gameObject);
                return clone.components[c.gameObject.components.IndexOf(c)];
            }
            Object copy = (Object)original.MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }

        private static GameObject CloneTree(GameObject original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Host.suspend++;
            try
            {
                root = CloneObject(original, null, map);
                foreach (var pair in map)
                {
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, (Component)pair.Value, map);
                }
            }
            finally
            {
                Host.suspend--;
            }
            Host.Refresh(root);
            return root;
        }

        private static GameObject CloneObject(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            // The clone keeps the original's name here, while Unity appends "(Clone)" to the name
            // of an instantiated object.
            var go = new GameObject(from.name) { layer = from.layer, tag = from.tag };
            go.active = from.active;
            map[from] = go;
            Transform t = go.transform, ft = from.transform;
            map[ft] = t;
            t.localPosition = ft.localPosition;
            t.localRotation = ft.localRotation;
            t.localScale = ft.localScale;
            if (parent != null)
                t.parent = parent;
            foreach (Component c in from.components)
            {
                if (!(c is Transform))
                    map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Transform child in ft.children.ToArray())
                CloneObject(child.gameObject, t, map);
            return go;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
                ((Behaviour)to).enabledFlag = b.enabledFlag;
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Type ft = f.FieldType;
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        || typeof(Delegate).IsAssignableFrom(ft) || ft.IsInterface
                        || (ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(List<>)))
                        continue;
                    f.SetValue(to, Redirect(f.GetValue(from), map));
                }
            }
        }

        private static object Redirect(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object clone) ? clone : o;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(Redirect(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Redirect(item, map));
                return copy;
            }
            // Any other reference value, such as a plain serializable class, is returned as it is,
            // so the clone shares it. Unity copies serializable class fields by value.
            return value;
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                Host.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Host.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
            if (go == null)
                return;
            while (go.transform.parent != null)
                go = go.transform.parent.gameObject;
            go.keep = true;
        }
    }
}
