/*
 * Builds the store, system and achievement tabs under their content roots, the achievement cell
 * template and data, and the modal dialogs under ui. System stores three buttons in static fields
 * that Dialogs later hands to the boxes they open, so Dialogs must run after System. The pattern
 * matches the other files: hand-set fields first, then Fill for the rest.
 */
using System;
using UnityEngine;

/// <summary>
/// The Main scene's store, system and achievement screens and its dialogs.
/// </summary>
static partial class MainScene
{
    /// <summary>
    /// System sets these and Dialogs reads them.
    /// </summary>
    static Button shareBtn, codeBtn, redBtn;

    static void Store()
    {
        var su = store.Add<StoreUI>();
        // The store cell is built with onlyShow false; Templates builds the owned-item cell with
        // true.
        su.itemPrefab = ItemCell("item", false);
        var sk = pre.Kid("skill");
        sk.Add<UISprite>().spriteName = "skill_bg";
        sk.Add<Button>();
        sk.Add<UIDragScrollView>();
        // lockFlag and newFlag start hidden.
        sk.Add<SkillCtr>().Fill("lockFlag newFlag");
        su.sitemPrefab = sk;
        // The store shares the content scroll view created in Build.
        su.scroll = scroll;
        su.Fill();
        store.Btn("toy", "21040").Add<Toy>().Fill();
    }

    /// <summary>
    /// Returns the sound toggle button, which Build passes to SoundPlay.
    /// </summary>
    static Button System()
    {
        sys.Kid("stat").Add<Stat>().Fill();
        var on_off = sys.Btn("on_off", "60100_1");
        sys.Kid("shareInfo").Add<ShareInfo>().Fill();
        shareBtn = sys.Btn("shareBtn");
        codeBtn = sys.Btn("codeBtn");
        redBtn = sys.Btn("redPacketBtn");
        var lf = sys.Kid("lastAttacks").Add<LastFuck>();
        lf.items = new GameObject[4];
        lf.buttons = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            lf.buttons[i] = lf.Btn("item" + i, "fuck_bg");
            // buttons and items hold the same four objects, as components and as GameObjects.
            lf.items[i] = lf.buttons[i].gameObject;
            lf.items[i].Spr("auto");
            lf.items[i].Spr("icon");
            lf.items[i].Lbl("time");
            lf.items[i].Lbl("Label");
        }
        var ad = sys.Kid("ad").Add<Ad>();
        var more = ad.Kid("moreGame");
        // dianxinWord is set before Fill, so Fill keeps it; the label and the Button share the
        // moreGame child.
        ad.dianxinWord = more.Add<UILabel>();
        ad.dianxinWord.text = "更多游戏";
        more.Add<Button>();
        ad.Fill();
        var mi = sys.Kid("myItems").Add<MyItems>();
        mi.itemPrefab = ownedItem;
        mi.ad = ad.transform;
        return on_off;
    }

    static void Achievements()
    {
        var types = achi.Kid("types");
        // Each enum value except None gets a controller on a child named by ToString().
        foreach (AchievementType t in Enum.GetValues(typeof(AchievementType)))
        {
            if (t == AchievementType.None)
                continue;
            var tc = types.Kid(t.ToString()).Add<AchievementTypeCtr>();
            tc.type = t;
            var detail = tc.Kid("Detail");
            detail.Add<TweenScale>().enabled = false;
            var list = detail.Spr("list");
            list.width = 640;
            tc.achiRoot = list.gameObject;
            tc.achiCount = tc.Spr("achiCount", "newflag");
            tc.achiCount.Lbl("Label");
        }
        var ma = achi.Kid("myAchievement").Add<MyAchievement>();
        ma.itemPrefab = ownedItem;
        // The owned-item template is shared by MyItems and MyAchievement.
        ma.Fill();
    }

    static GameObject AchievementCell()
    {
        // The achievement cell is a template under the inactive Prefabs root.
        var go = pre.Kid("achievement");
        go.Add<UISprite>().spriteName = "ach_bg";
        go.Add<Button>();
        go.Add<UIDragScrollView>();
        go.Btn("share", "60005");
        go.Spr("coin_icon", "70000").Add<RewardDesc>();
        go.Spr("rewarddesc").Lbl("Label");
        var ac = go.Add<AchievementCtr>();
        // The bonus label is set by hand and starts hidden, so Fill skips it.
        ac.bonus = go.Lbl("bonus", "领取奖励", false);
        ac.Fill();
        return go;
    }

    static void AchievementInfos(GameObject go)
    {
        // Each call adds one AchievementInfo to the same object, with its id, type, name,
        // description, target value and gold.
        Ach(go, 101, AchievementType.Product, "初出茅庐", "繁殖速度达到1/秒", 1, 10);
        Ach(go, 102, AchievementType.Product, "子孙满堂", "繁殖速度达到100/秒", 100, 20);
        Ach(go, 201, AchievementType.Son, "人丁兴旺", "累计获得1000个儿孙", 1000, 10);
        Ach(go, 301, AchievementType.HitCount, "一指神功", "点击房子100次", 100, 10);
        Ach(go, 401, AchievementType.Building, "修炼有成", "修炼九日神功", 2, 20);
        Ach(go, 501, AchievementType.Item, "草木皆兵", "拥有万年印度草", 1, 5);
        Ach(go, 601, AchievementType.Kill, "驱逐智叟", "驱赶智叟10次", 10, 20);
        Ach(go, 701, AchievementType.MoveMoutain, "初试身手", "移走第1座山", 1, 5);
        Ach(go, 801, AchievementType.OneFinger, "手速惊人", "每秒点击山体10次", 10, 20);
        Ach(go, 901, AchievementType.Lucky, "鸿运当头", "每秒暴击5次", 5, 5);
        Ach(go, 1001, AchievementType.SpeedSKing, "麒麟臂", "10秒内点击房子50次", 50, 20);
        Ach(go, 1101, AchievementType.Excavate, "挖掘机", "挖掘精修达到1级", 1, 5);
    }

    static void Ach(GameObject go, int id, AchievementType type, string name, string desc, double value, int gold)
    {
        var a = go.Add<AchievementInfo>();
        a.id = id;
        a.type = type;
        a.name = name;
        a.desc = desc;
        a.value = value;
        a.gold = gold;
        // The share text is built from the same name and description.
        a.shareDesc = string.Format("我达成了成就「{0}」：{1}，快来和我比生孩子！", name, desc);
    }

    static void Dialogs()
    {
        var mb = ui.Kid("MessageBox").Add<MessageBox>();
        mb.backgroundBtn = mb.Btn("backgroundBtn", "mask");
        mb.submitBtn = mb.Btn("submitBtn");
        mb.submitLabel = mb.submitBtn.Lbl("Label");
        mb.submitBtn2 = mb.Btn("submitBtn2");
        mb.submitBtn2.Lbl("Label", "取消");
        mb.Fill();
        ui.Kid("BuyDialog").Add<BuyDialog>().Fill();
        ui.Kid("UnlockDialog").Add<UnlockDialog>().Fill();
        var llb = ui.Kid("LevelLimitBox").Add<LevelLimitBox>();
        // The title label's text is the same key as its lngId.
        llb.Lbl("title", "levellimitbox_solve").Add<UILabelTxtSetting>().lngId = "levellimitbox_solve";
        llb.Fill();
        var acb = ui.Kid("ActivityCodeBox").Add<ActivityCodeBox>();
        // codeBtn must already exist from System, or Fill would give the box its own placeholder
        // button instead.
        acb.openBtn = codeBtn;
        acb.Fill();
        var wx = ui.Kid("WeiXin").Add<WeiXin>();
        wx.shareBtn = shareBtn;
        wx.Fill();
        // texture exists only after Fill has created it, so this must come after Fill.
        wx.texture.mainTexture = new Texture2D(320, 480) { name = "screenshot" };
        // Fill leaves arraw inactive because of its name, so it is turned on here.
        wx.arraw.SetActive(true);
        var rp = ui.Kid("RedPacketsBox").Add<RedPacketsBox>();
        rp.OpenBtn = redBtn;
        rp.Fill();
    }
}
