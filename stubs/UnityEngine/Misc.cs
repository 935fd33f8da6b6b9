// Stand-in for Unity's small types: attributes, AnimationCurve/Keyframe, LayerMask, TextEditor/GUIContent, BoxCollider, AndroidJavaClass/Object.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = outTangent = 0f;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (time > b.time)
                    continue;
                float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
                    + (3 * s2 - 2 * s3) * b.value + (s3 - s2) * dt * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }

    public static class LayerMask
    {
        private static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// Only the built-in names in the array resolve in this stub. The empty slot at index 3
        /// can't be matched. Unity also resolves layer names set in a project's tag manager.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(builtin, layerName);
        }
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    public class TextEditor
    {
        internal static string clipboard;
        public GUIContent content = new GUIContent("");

        public void OnFocus()
        {
        }

        /// <summary>
        /// Copies the whole content text into a static field, unlike Unity, which copies the
        /// current selection to the system clipboard.
        /// </summary>
        public void Copy()
        {
            clipboard = content.text;
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class AndroidJavaObject
    {
        internal AndroidJavaObject(string className)
        {
            throw new Exception(GetType().Name + " " + className + ": no Java runtime");
        }

        public void Call(string methodName, params object[] args)
        {
            throw new Exception("AndroidJavaObject: no Java runtime");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw new Exception("AndroidJavaClass: no Java runtime");
        }

        public T GetStatic<T>(string fieldName)
        {
            throw new Exception("AndroidJavaClass: no Java runtime");
        }
    }
}
