/*
 * Builds the whole Main scene in code: data objects first (text, CSV files, levels, items,
 * skills), then inactive templates, the Main object with Factory and Main, the UI camera and world
 * root, and the screens. After that come sound, the tab bar, the tutorial, Operate, the dialogs,
 * the opening fight and achievements. Static fields carry roots and templates between Build and
 * the helpers in the partial files, so helpers that read a field must run after the one that sets
 * it.
 */
using UnityEngine;

/// <summary>
/// The Main scene: every script of the game's screens, wired as the inspector would, created in an order
/// where each Awake finds what it reads. This file: data, templates, title, game screen, buildings,
/// tutorial, tab bar and the screen's core objects; MainScene.Store.cs and MainScene.Mountain.cs hold the rest.
/// </summary>
static partial class MainScene
{
    /// <summary>
    /// Set while Build runs and read by the helpers in all three files.
    /// </summary>
    static GameObject pre, ui, content, game, store, sys, achi, mp;
    static UIScrollView scroll;
    static GameObject person, dmg, crit, ownedItem;

    /// <summary>
    /// These three arrays run in parallel and are indexed by level - 1, eleven entries each; the
    /// last level's speed is 0.
    /// </summary>
    static readonly string[] LvName = { "草丛", "九日神功", "鸳鸯浴池", "爱情公寓", "月老庙", "鹊桥", "桃花岛", "蓬莱仙境", "银河系", "地狱之门", "超维宇宙" };
    static readonly double[] LvCost = { 10, 100, 1100, 12000, 130000, 1.4e6, 2e7, 3.3e8, 5.1e9, 7.5e10, 1e12 };
    static readonly float[] LvSpeed = { 0.1f, 0.5f, 4, 10, 40, 100, 400, 6666, 98765, 999999, 0 };

    public static void Build()
    {
        var data = B.Go("Data");
        // txt[0] is empty and txt[1] is read from Data/strings.txt.
        data.Kid("TxtReader").Add<TxtReader>().txt = new[] { B.Text(null), B.Text("strings.txt") };
        var csv = data.Kid("CSVLoad").Add<CSVLoad>();
        csv.files = new TextAsset[8];
        for (int i = 0; i < 8; i++)
            csv.files[i] = B.Text(i == 7 ? "mountain.csv" : null);
        var levels = data.Kid("Levels");
        for (int i = 0; i < 11; i++)
        {
            var lv = levels.Add<Level>();
            lv.index = i + 1;
            lv.itemName = LvName[i];
            lv.cost = LvCost[i];
            lv.speed = LvSpeed[i];
            // {0:00} pads to two digits: i = 0 gives "20100" and i = 10 gives "21100".
            lv.itemSprite = string.Format("2{0:00}00", i + 1);
            lv.background = "level_bg" + (i + 1);
            // The last level has fixed text; the others read, for example, with LvName[0] and 0.1
            // for i = 0.
            lv.desc = i == 10 ? "每个超维宇宙使总产量提升10%" : string.Format("每个{0}每秒生产{1}个儿孙", LvName[i], LvSpeed[i]);
        }
        Items(data.Kid("Items"));
        Skills(data.Kid("Skills"));
        // The Prefabs root is inactive, so every template under it stays inactive in the
        // hierarchy.
        pre = B.Go("Prefabs", null, false);
        Templates();

        // Factory restores the saved game; Main follows it and comes before SoundPlay.
        var mainGo = B.Go("Main");
        mainGo.Add<FrameControl>();
        var factory = mainGo.Add<Factory>();
        factory.AppInfo = mainGo.Kid("appinfo").Lbl("AppInfo", "v2.0");
        factory.counts = new[] { 10, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2 };
        var main = mainGo.Add<Main>();

        ui = B.Go("UI");
        ui.Add<Ratio>();
        ui.Add<Opt>();
        var cam = ui.Kid("Camera");
        cam.tag = "Player";
        UICamera.mainCamera = cam.Add<Camera>();
        // AllWorld is set before Fill, so Fill keeps it.
        factory.AllWorld = ui.Kid("world").transform;
        factory.Fill();

        var title = ui.Kid("title").Add<TitleInfo>().Fill();
        var lr = title.Add<LeftRight>();
        // These lines use total and speed, which exist only once Fill has filled TitleInfo.
        lr.l = title.total.transform;
        lr.r = title.speed.transform;
        content = ui.Kid("top").Kid("relate").Kid("内容");
        scroll = content.Add<UIScrollView>();
        game = content.Kid("game");
        // Game must run before the tutorial and Operate, which read houseSprite and the ground
        // child it creates.
        factory.game = Game();
        store = content.Kid("store");
        Store();
        sys = content.Kid("system");
        // System must run before SoundPlay, which takes its toggle, and before Dialogs, which
        // takes its buttons.
        var on_off = System();
        achi = content.Kid("achi");
        Achievements();
        mp = ui.Kid("mountainUI");
        Mountains();

        var sound = ui.Kid("sound").Add<SoundPlay>();
        sound.on_off = on_off;
        sound.click = new AudioClip("click", 0.2f);
        sound.fuck = new AudioClip("fuck", 1f);
        sound.common = new AudioClip("common", 60f);
        sound.eat = new AudioClip("eat", 10f);
        sound.error = new AudioClip("error", 1f);
        sound.movemoutain = new AudioClip[16];
        // The clips are named movemoutain0 to movemoutain15.
        for (int i = 0; i < 16; i++)
            sound.movemoutain[i] = new AudioClip("movemoutain" + i, 30f);
        sound.mEater = new AudioClip[10];
        for (int i = 0; i < 10; i++)
            sound.mEater[i] = new AudioClip("mEater" + i, 5f);

        // The tab bar; the tutorial (whose arrows sit on the tabs) wakes before it.
        var bar = ui.Kid("bottom");
        Button gameBtn = Tab(bar, "gameBtn", "嘿咻"), storeBtn = Tab(bar, "storeBtn", "商店"), systemBtn = Tab(bar, "systemBtn", "系统"),
            achiBtn = Tab(bar, "achiBtn", "成就"), mountainBtn = Tab(bar, "mountainBtn", "移山");
        var nb = ui.Kid("NewBie").Add<NewBie>();
        nb.scroll = scroll;
        nb.arraw0 = houseSprite.Spr("arraw0", "arraw", false).gameObject;
        nb.arraw3 = storeBtn.Spr("arraw3", "arraw", false).gameObject;
        nb.arrawM = mountainBtn.Spr("arrawM", "arraw", false).gameObject;
        // This depends on Mountains having created a child named MountainCtr under mp.
        nb.arrawMB = mp.transform.Find("MountainCtr").gameObject.Spr("arrawMB", "arraw", false).gameObject;
        nb.Fill();
        var op = bar.Add<Operate>();
        op.gameBtn = gameBtn;
        op.storeBtn = storeBtn;
        op.systemBtn = systemBtn;
        op.achiBtn = achiBtn;
        op.mountainBtn = mountainBtn;
        op.gameUI = game;
        op.storeUI = store;
        op.systemUI = sys;
        op.achiUI = achi;
        op.mountainUI = mp;
        // ground is the child that Game built with Spr and gave a UIDragScrollView.
        op.mainDragScrollView = game.transform.Find("ground").GetComponent<UIDragScrollView>();
        op.storeFlag = storeBtn.Spr("storeFlag", "newflag", false).gameObject;
        op.achiFlag = achiBtn.Spr("achiFlag", "newflag", false).gameObject;
        op.achiHitCount = op.achiFlag.Lbl("achiHitCount");
        // eatFlag starts hidden.
        op.Fill("eatFlag");

        Dialogs();
        // OpenAni is built after Dialogs and attached to Main last among the screens.
        main.openAni = OpenAni();
        var ach = data.Kid("Achievement").Add<Achievement>();
        ach.achievementPrefab = AchievementCell();
        AchievementInfos(ach.gameObject);
    }

    static Button Tab(GameObject bar, string name, string caption)
    {
        var b = bar.Btn(name);
        // Each tab's label also gets a UILabelTxtSetting.
        b.Lbl("Label", caption).Add<UILabelTxtSetting>();
        return b;
    }

    static void Items(GameObject go)
    {
        // It returns the Item, so click can be set in the same statement.
        It(go, 1, "茅屋", Item.TYPE.增加整体产量, Item.ACTIVITE.无, "10000", 0, "遮风挡雨的小茅屋，点击一次生1个儿孙。").click = 1;
        House(go, 2, "豪宅", null, 20, 1.5f, "10010", 5000, "点击一次生20个儿孙，产量提升50%。", "点击房子100次后解锁。");
        House(go, 3, "别墅", "豪宅", 400, 2f, "10020", 1e6f, "点击一次生400个儿孙，产量翻倍。", "拥有月老庙和豪宅后解锁。");
        House(go, 4, "城堡", "别墅", 10000, 3f, "10030", 1e8f, "点击一次生10000个儿孙，产量提升2倍。", "拥有桃花岛和别墅后解锁。");
        House(go, 5, "宫殿", "城堡", 1000000, 5f, "10040_2", 1e10f, "点击一次生1000000个儿孙，产量提升4倍。", "拥有银河系和城堡后解锁。");
        var cell = It(go, 10, "5号电池", Item.TYPE.宠物盒子, Item.ACTIVITE.无, "21041", 100, "给电击玩具供电，最多可买3个电击玩具。");
        cell.globalAdd = 3;
        cell.costType = CostType.Coin;
        LevelIt(go, 20, "印度草", 1, 10, 2, 200, "草丛的产量提升2倍。");
        LevelIt(go, 21, "万年印度草", 1, 100, 100, 1e6f, "草丛的产量提升100倍。");
        LevelIt(go, 30, "九阳真经", 2, 10, 2, 2000, "九日神功的产量提升2倍。");
        LevelIt(go, 40, "玫瑰花瓣", 3, 10, 2, 20000, "鸳鸯浴池的产量提升2倍。");
    }

    static Item It(GameObject go, int index, string name, Item.TYPE type, Item.ACTIVITE act, string sprite, float cost, string desc)
    {
        var it = go.Add<Item>();
        it.index = index;
        it.itemName = name;
        it.type = type;
        it.activite = act;
        it.spriteName = sprite;
        it.cost = cost;
        it.desc = desc;
        return it;
    }

    static void House(GameObject go, int index, string name, string preItem, float click, float globalAdd, string sprite, float cost, string desc, string lockDesc)
    {
        // Each house requires a preItem; the first one passes null.
        var it = It(go, index, name, Item.TYPE.增加整体产量, Item.ACTIVITE.前置物品, sprite, cost, desc);
        it.preItem = preItem;
        it.click = click;
        it.globalAdd = globalAdd;
        it.lockDesc = lockDesc;
    }

    static void LevelIt(GameObject go, int index, string name, int level, int preAmount, int add, float cost, string desc)
    {
        // The sprite is "2" + index + "10", so index 20 gives "22010".
        var it = It(go, index, name, Item.TYPE.增加部分产量, Item.ACTIVITE.关卡物品, "2" + index + "10", cost, desc);
        it.level = level;
        it.preAmount = preAmount;
        it.add = add;
        // The unlock text names LvName[level - 1]; level 1 gives LvName[0].
        it.lockDesc = string.Format("拥有{0}个{1}后解锁。", preAmount, LvName[level - 1]);
    }

    static readonly string[] SkillName = { "神之左手", "挖掘精修", "幸运之吻", "金伙金伙", "智商压制", "绝对零度" };

    /// <summary>
    /// Each i adds a SkillItem and a MountainSkillInfo with the same index 1000 + i; (SKILL_TYPE)i
    /// needs enum values 0 to 5.
    /// </summary>
    static void Skills(GameObject go)
    {
        int[] max = { 15, 15, 20, 10, 10, 10 }, cond = { 5, 4, 5, 3, 2, 2 };
        float[] baseCost = { 50, 100, 1000, 5000, 100000, 100000 };
        for (int i = 0; i < 6; i++)
        {
            var si = go.Add<SkillItem>();
            si.index = 1000 + i;
            si.itemName = SkillName[i];
            si.spriteName = "4000" + i;
            var ms = go.Add<MountainSkillInfo>();
            ms.index = 1000 + i;
            ms.skillName = SkillName[i];
            ms.skillType = (SKILL_TYPE)i;
            ms.maxLevel = max[i];
            ms.costCondition = cond[i];
            ms.baseManCost = baseCost[i];
        }
    }

    /// <summary>
    /// Prefabs: templates under the inactive Prefabs root, so they run nothing until cloned.
    /// </summary>
    static void Templates()
    {
        person = pre.Kid("person");
        var ps = person.Add<UISprite>();
        ps.Tw<TweenPosition>(1f);
        ps.Fade(0f, 1f, 0.3f);
        ps.Tw<TweenRotation>(0.5f).to = new Vector3(0, 0, 90);
        // The person template has a sprite with move, fade and rotation tweens, plus a Man script.
        person.Add<Man>();
        var hp = pre.Kid("Hp").Add<UILabel>();
        hp.Tw<TweenPosition>(0.5f);
        hp.Fade(0f, 1f, 0.2f);
        hp.Add<HpCtr>();
        // The Hp label template is also registered in Host.Assets under the key "Hp".
        Host.Assets["Hp"] = hp.gameObject;
        dmg = pre.Kid("damage");
        dmg.Add<DamegeCtr>();
        dmg.Lbl("Label");
        crit = pre.Kid("crit");
        crit.Add<DamegeCtr>();
        crit.Spr("baoji");
        crit.Lbl("Label");
        ownedItem = ItemCell("ownedItem", true);
    }

    static GameObject ItemCell(string name, bool onlyShow)
    {
        var go = pre.Kid(name);
        go.Add<UISprite>().spriteName = "item_bg";
        go.Add<Button>();
        go.Add<UIDragScrollView>();
        var ic = go.Add<ItemCtr>();
        ic.onlyShow = onlyShow;
        // lockFlag, buyFlag and newFlag start hidden.
        ic.Fill("lockFlag buyFlag newFlag");
        return go;
    }

    /// <summary>
    /// Game sets this, and Build uses it to hang the tutorial's arraw0 on the house.
    /// </summary>
    static UISprite houseSprite;

    static GameUI Game()
    {
        var ground = game.Spr("ground");
        ground.Add<FullWidth>();
        // Dragging the ground drives the shared content scroll view.
        ground.Add<UIDragScrollView>().scrollView = scroll;
        game.Spr("cloud").Add<MaskAni>();
        var gu = game.Add<GameUI>();
        gu.house = game.Btn("house", "10000");
        houseSprite = gu.house.GetComponent<UISprite>();
        var smoke = gu.house.Spr("smoke").Add<SpritePlay>();
        // Three smoke frames play at 3 frames per second.
        smoke.frames = new[] { "10001_1", "10001_2", "10001_3" };
        smoke.framesPerSecond = 3;
        gu.root = game.Kid("root").transform;
        gu.outPos = new Vector3(0, -101, 0);
        gu.personPrefab = person;
        gu.levelPrefab = LevelRow();
        gu.Fill();
        game.Btn("lighting", "21040").Add<Lighting>().Fill();
        return gu;
    }

    static GameObject LevelRow()
    {
        var row = pre.Kid("level");
        row.Add<UISprite>();
        var li = row.Add<LevelInfo>();
        li.arraw = row.Spr("arraw", "arraw", false).gameObject;
        li.arrawDesc = li.arraw.Lbl("arrawDesc");
        li.addBtn = row.Btn("addBtn");
        li.addBtn.Add<UIDragScrollView>();
        // The three line sprites start hidden; bar starts hidden through Fill.
        li.lines = new[] { row.Spr("line1", null, false), row.Spr("line2", null, false), row.Spr("line3", null, false) };
        li.atlas = pre.Kid("atlas").Add<UIAtlas>();
        li.itemPrefab = pre.Spr("levelItem").gameObject;
        li.personPrefab = person;
        li.Fill("bar");
        return row;
    }
}
