/*
 * Creates Unity objects and NGUI widgets by name, and wires script fields to them. Each helper
 * makes a child under a parent and returns the new object or component, so calls can chain: Btn
 * builds on Spr, which builds on Kid and Go. The tween helpers add tweens that start disabled
 * unless asked otherwise. Fill is the last step of a setup: it scans a script's public instance
 * fields by reflection and creates a named child for each field that is still null, using AddT to
 * add components whose type is only known at run time.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Scene-building helpers: objects, widgets, tweens, and Fill, which gives every unset widget, button or
/// object field of a script a child named after the field (a placeholder sprite of that name where it shows).
/// </summary>
static class B
{
    /// <summary>
    /// The parameterless AddComponent overload. Fill closes it over a field's type with
    /// MakeGenericMethod to add a component chosen at run time.
    /// </summary>
    static readonly MethodInfo AddT = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes);

    /// <summary>
    /// With no parent, the object stays at the scene root. Activity is set after parenting. Scripts
    /// added later to an inactive object, or under an inactive parent such as the Prefabs root, do
    /// not wake until the object becomes active in the hierarchy.
    /// </summary>
    public static GameObject Go(string name, GameObject parent = null, bool on = true)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.SetActive(on);
        return go;
    }

    public static GameObject Kid(this GameObject p, string name, bool on = true)
    {
        return Go(name, p, on);
    }

    public static GameObject Kid(this Component p, string name, bool on = true)
    {
        return Go(name, p.gameObject, on);
    }

    public static T Add<T>(this GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    public static T Add<T>(this Component c) where T : Component
    {
        return c.gameObject.AddComponent<T>();
    }

    public static UISprite Spr(this GameObject p, string name, string sprite = null, bool on = true)
    {
        var s = p.Kid(name, on).Add<UISprite>();
        // The sprite name falls back to the object name: Spr("bg") gives a child "bg" that draws
        // sprite "bg", while Spr("newbie", "arraw") draws "arraw".
        s.spriteName = sprite ?? name;
        return s;
    }

    public static UISprite Spr(this Component p, string name, string sprite = null, bool on = true)
    {
        return p.gameObject.Spr(name, sprite, on);
    }

    public static UILabel Lbl(this GameObject p, string name, string text = "", bool on = true)
    {
        var l = p.Kid(name, on).Add<UILabel>();
        l.text = text;
        return l;
    }

    public static UILabel Lbl(this Component p, string name, string text = "", bool on = true)
    {
        return p.gameObject.Lbl(name, text, on);
    }

    public static Button Btn(this GameObject p, string name, string sprite = null, bool on = true)
    {
        // The Button is added to the same child as the sprite, so it shares that child's name and
        // sprite.
        return p.Spr(name, sprite, on).Add<Button>();
    }

    public static Button Btn(this Component p, string name, string sprite = null, bool on = true)
    {
        return p.gameObject.Btn(name, sprite, on);
    }

    public static T Tw<T>(this Component c, float duration, bool on = false) where T : UITweener
    {
        var t = c.Add<T>();
        t.duration = duration;
        // Tweens start disabled unless on is true, so they play only when a script enables them;
        // from and to are left to the caller.
        t.enabled = on;
        return t;
    }

    public static TweenAlpha Fade(this Component c, float from, float to, float duration, bool on = false)
    {
        var t = c.Tw<TweenAlpha>(duration, on);
        t.from = from;
        t.to = to;
        return t;
    }

    public static TextAsset Text(string file)
    {
        // A null file yields an empty TextAsset without touching the disk. Otherwise the text is
        // read from the Data folder beside the application, and File.ReadAllText throws if the
        // file is missing.
        return new TextAsset(file == null ? "" : System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Data", file)));
    }

    /// <summary>
    /// Fields still null get a child named after them: GameObject -> placeholder sprite (arrows and the
    /// names in off start inactive), Transform -> plain child, widgets/Button/UIInput/... -> that component.
    /// </summary>
    public static T Fill<T>(this T c, string off = "") where T : Component
    {
        // Names in off are separated by spaces. The default empty string splits into one empty
        // entry, which matches no field name, so no field is turned off.
        string[] offs = off.Split(' ');
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            string n = f.Name;
            // Values set by hand before Fill are kept, which is why callers assign fields first
            // and call Fill last. Fields whose names contain these fragments are left null, as is
            // any field whose type matches none of the branches below.
            if (f.GetValue(c) != null || n.Contains("refab") || n.Contains("erfab"))
                continue;
            // A field starts inactive if off names it or if its lower-cased name contains "arraw".
            // For Fill("time fire"), the fields time and fire start off, and so would a field
            // named zhisouArraw.
            bool on = Array.IndexOf(offs, n) < 0 && !n.ToLower().Contains("arraw");
            if (t == typeof(GameObject))
                f.SetValue(c, c.Spr(n, null, on).gameObject);
            else if (t == typeof(Transform))
                f.SetValue(c, c.Kid(n, on).transform);
            else if (t == typeof(Button))
                f.SetValue(c, c.Btn(n, null, on));
            else if (typeof(UIWidget).IsAssignableFrom(t) || typeof(UITweener).IsAssignableFrom(t) || t == typeof(UIInput)
                || t == typeof(UIProgressBar) || t == typeof(UIScrollView) || t == typeof(UIGrid) || t == typeof(UIDragScrollView))
            {
                GameObject kid = c.Kid(n, on);
                // A progress bar first gets a sprite of its own name on the same child. comp is
                // then the bar, so the UISprite branch below applies only to sprite fields.
                if (t == typeof(UIProgressBar))
                    kid.Add<UISprite>().spriteName = n;
                object comp = AddT.MakeGenericMethod(t).Invoke(kid, null);
                if (comp is UISprite s)
                    s.spriteName = n;
                f.SetValue(c, comp);
            }
        }
        return c;
    }
}
