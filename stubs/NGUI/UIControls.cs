// Stand-in for NGUI's input and scrolling parts: UIInput, UIProgressBar, UIScrollView, UIDragScrollView, UIGrid,
// SpringPanel, UICamera's touch and camera (set by the host) and NGUITools.FindInParents.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    [SerializeField] protected string mValue = "";

    public string value { get { return mValue; } set { mValue = value ?? ""; } }
}

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] protected float mValue = 1f;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragFinished;
    private Vector3 mStartPosition;
    private bool mStartKnown;

    void Awake()
    {
        if (!mStartKnown)
        {
            mStartPosition = transform.localPosition;
            mStartKnown = true;
        }
    }

    // Back to the content's start, where the panel stood when it first woke.
    public void ResetPosition()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.enabled = false;
        }
        if (mStartKnown)
        {
            transform.localPosition = mStartPosition;
        }
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

/// <summary>
/// This grid is empty here: children keep the positions they were given, whereas NGUI's UIGrid lays
/// them out in rows and columns on Reposition.
/// </summary>
public class UIGrid : MonoBehaviour
{
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    // NGUI's spring: a lerp of strength/1000 for every millisecond that passed.
    void Update()
    {
        float ms = Mathf.Round(Mathf.Min(Time.deltaTime, 1f) * 1000f);
        float t = 1f - Mathf.Pow(1f - Mathf.Clamp01(strength * 0.001f), ms);
        Vector3 after = Vector3.Lerp(transform.localPosition, target, t);
        if (Vector3.Distance(after, target) < 0.1f)
        {
            after = target;
            enabled = false;
        }
        // Only the local position moves in this stub; NGUI's SpringPanel also shifts the panel's
        // clip offset to match and calls onFinished when it stops.
        transform.localPosition = after;
    }
}

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static MouseOrTouch currentTouch;
    public static Camera mainCamera;
}

public static class NGUITools
{
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.gameObject.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }
}
