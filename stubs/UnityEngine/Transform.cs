// Stand-in for Unity's Transform: parent and children, lookup by name or path, local and world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform == (object)value)
                    return;
                if ((object)parentTransform != null)
                    parentTransform.children.Remove(this);
                else
                    Host.Roots.Remove(gameObject);
                // Changing the parent keeps the local position, rotation and scale, so the world
                // placement follows the new parent. Unity's parent setter keeps the world position
                // instead.
                parentTransform = value;
                if ((object)value != null)
                    value.children.Add(this);
                else
                    Host.Roots.Add(gameObject);
                Host.Refresh(gameObject);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
                yield return children[i];
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public Transform FindChild(string path)
        {
            return Find(path);
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return (object)parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            return (object)parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = (object)parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }
    }
}
