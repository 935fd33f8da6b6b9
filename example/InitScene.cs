using UnityEngine;

/// <summary>
/// The Init scene: the Init script (kept across the load of Main) and its screen: the statement and
/// start labels, the two splash images and the dynamic font it checks.
/// </summary>
static class InitScene
{
    public static void Build()
    {
        var init = B.Go("Init").Add<Init>();
        var ui = B.Go("UI Root");
        ui.Kid("Camera").Add<Camera>();
        init.dynicfont = new Font { name = "dynamic" };
        init.statement = ui.Lbl("statement");
        init.GameStart = ui.Lbl("GameStart", "开始游戏");
        init.bg = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            var t = ui.Kid("bg" + (i + 1), false).Add<UITexture>();
            t.mainTexture = new Texture2D(640, 960) { name = "splash" + (i + 1) };
            init.bg[i] = t.gameObject;
        }
    }
}
