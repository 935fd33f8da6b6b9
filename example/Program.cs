/*
 * Replays typed commands against the scenes that Host builds. Main registers the scene builders,
 * centres the current touch and loads Init. It then echoes each command line and hands it to Run,
 * logging any exception and carrying on. Run resolves its path argument through Find, which walks
 * active objects from Host.Roots depth first and counts matches for PATH#N. It then steps frames,
 * sends touch messages, sets input text or prints the screen through Look.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Unity's player for this game: registers the two scenes, starts at Init, and turns typed commands
/// (wait S, tap PATH, type PATH TEXT, look [PATH], quit) into frames and touches. Standard output is
/// the screen; debug output and exceptions go to standard error.
/// </summary>
static class Program
{
    static int Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Console.InputEncoding = Encoding.UTF8;
        Host.Scenes["Init"] = InitScene.Build;
        Host.Scenes["Main"] = MainScene.Build;
        UICamera.currentTouch = new UICamera.MouseOrTouch { pos = new Vector2(Screen.width / 2, Screen.height / 2) };
        Host.LoadScene("Init");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The line splits into at most three parts, so the text of type keeps its spaces:
            // "type Box/Input a b" gives type, Box/Input and "a b".
            string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without being echoed.
            if (w.Length == 0 || w[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (w[0] == "quit")
                    break;
                Run(w);
            }
            catch (Exception e)
            {
                // The loop goes on after a failing command, such as wait followed by something
                // that is not a number.
                Debug.LogException(e);
            }
        }
        Host.Quit();
        return 0;
    }

    static void Run(string[] w)
    {
        // The argument of wait is a number, so only the other commands look it up as a path; look
        // with no argument leaves go null.
        GameObject go = w.Length > 1 && w[0] != "wait" ? Find(w[1]) : null;
        if (w.Length > 1 && go == null && w[0] != "wait")
        {
            Console.WriteLine("error: no active " + w[1]);
            return;
        }
        switch (w[0])
        {
            case "wait":
                float s = w.Length > 1 ? float.Parse(w[1], CultureInfo.InvariantCulture) : 1f;
                // Host.Frame runs 30 times per second asked, rounded: wait 0.5 runs 15 frames, and
                // wait 0 or a negative time runs none.
                for (int i = (int)Math.Round(s * 30); i > 0; i--)
                    Host.Frame();
                break;
            case "tap":
                BoxCollider box = go.GetComponent<BoxCollider>();
                // An object with no BoxCollider can still be tapped; only a collider of zero width
                // and height refuses the touch.
                if (box != null && box.size.x == 0 && box.size.y == 0)
                {
                    Console.WriteLine("error: " + w[1] + " takes no touch");
                    return;
                }
                Host.Send(go, "OnPress", true);
                Host.Send(go, "OnPress", false);
                Host.Send(go, "OnClick");
                Host.Frame();
                break;
            case "type":
                UIInput input = go.GetComponent<UIInput>();
                if (input == null)
                    Console.WriteLine("error: " + w[1] + " takes no text");
                else
                    input.value = w.Length > 2 ? w[2] : "";
                break;
            case "look":
                if (go != null)
                    Look(go, Path(go));
                else
                    foreach (GameObject root in Host.Roots.ToArray())
                        Look(root, root.name);
                break;
            default:
                Console.WriteLine("error: unknown command " + w[0]);
                break;
        }
    }

    static string Path(GameObject go)
    {
        Transform p = go.transform.parent;
        // Built from the root down, e.g. UI/Panel/Btn, the same form that Find matches against.
        return p == null ? go.name : Path(p.gameObject) + "/" + go.name;
    }

    /// <summary>
    /// The first active object, in hierarchy order, whose path ends with the given whole segments;
    /// PATH#N picks the N-th such object.
    /// </summary>
    static GameObject Find(string path)
    {
        int n, hash = path.LastIndexOf('#');
        // A # at index 0 or a non-numeric suffix keeps the whole string as the path, with N = 1;
        // Btn#2 gives path Btn and N = 2.
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n))
            path = path.Substring(0, hash);
        else
            n = 1;
        // n is passed by reference, so the count of matches carries over from one root to the
        // next.
        foreach (GameObject root in Host.Roots.ToArray())
        {
            GameObject found = Find(root, root.name, path, ref n);
            if (found != null)
                return found;
        }
        return null;
    }

    static GameObject Find(GameObject go, string path, string want, ref int n)
    {
        // An inactive object hides its whole subtree.
        if (!go.activeInHierarchy)
            return null;
        // Matching is by whole trailing segments: Panel/Btn matches UI/Panel/Btn, but tn does not.
        // A parent is counted before its children. An N of 0 or below never reaches zero, so
        // nothing is found.
        if ((path == want || path.EndsWith("/" + want)) && --n == 0)
            return go;
        foreach (Transform c in go.transform)
        {
            GameObject found = Find(c.gameObject, path + "/" + c.name, want, ref n);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// What the screen shows: visible labels and inputs as text, sprites and textures as [name],
    /// playing sounds as ♪clip.
    /// </summary>
    static void Look(GameObject go, string path)
    {
        if (!go.activeInHierarchy)
            return;
        foreach (UIWidget wd in go.GetComponents<UIWidget>())
        {
            string s = null;
            // Disabled widgets, and those faded to alpha 0.001 or less, print nothing.
            if (!wd.enabled || wd.alpha <= 0.001f)
                continue;
            // An empty label prints nothing; a texture with an empty name prints [texture].
            if (wd is UILabel l && l.text.Length > 0)
                s = l.text;
            else if (wd is UISprite sp && !string.IsNullOrEmpty(sp.spriteName))
                s = "[" + sp.spriteName + "]";
            else if (wd is UITexture t && t.mainTexture != null)
                s = "[" + (t.mainTexture.name.Length > 0 ? t.mainTexture.name : "texture") + "]";
            // Newlines are written as backslash-n, so each item stays on one output line.
            if (s != null)
                Console.WriteLine(path + ": " + s.Replace("\n", "\\n"));
        }
        UIInput input = go.GetComponent<UIInput>();
        if (input != null && input.value.Length > 0)
            Console.WriteLine(path + ": " + input.value);
        foreach (AudioSource a in go.GetComponents<AudioSource>())
        {
            if (a.isPlaying)
                Console.WriteLine(path + ": ♪" + a.clip.name);
        }
        foreach (Transform c in go.transform)
            Look(c.gameObject, path + "/" + c.name);
    }
}
