/*
 * Builds the mountain screen under mp and the opening fight under ui. Both read static roots and
 * templates (mp, pre, ui, dmg, crit, SkillName) that MainScene.Build and Templates have already
 * set. Mountains builds the Mountain script, then the MountainCtr with its six skill buttons, the
 * final scene, the Easter fight, the random events and the random rewards, and it calls Fill on
 * each script once that script's hand-set fields are in place. Child names such as MountainCtr and
 * HProot are looked up later with Transform.Find, so they must stay as they are.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Main scene's mountain screen (levels, the mountain, its skills, the 智叟 fights, rewards, random
/// events, the final level, the system-alert joke) and the opening fight.
/// </summary>
static partial class MainScene
{
    static void Mountains()
    {
        var mt = mp.Add<Mountain>();
        // Seventy MountainInfo components sit on the same object, numbered by level from 1 to 70.
        for (int i = 1; i <= 70; i++)
            mp.Add<MountainInfo>().level = i;
        // The level cell is a template under the inactive Prefabs root, so its scripts do not run
        // there. Its select, newflag and rewardflag sprites start hidden.
        var small = pre.Kid("small");
        small.Add<UISprite>();
        small.Add<Button>();
        small.Lbl("index");
        small.Spr("select", null, false);
        small.Spr("newflag", null, false);
        small.Spr("rewardflag", null, false);
        mt.smallPrefab = small;
        var strip = mp.Kid("levels");
        strip.transform.localPosition = new Vector3(-155, 0, 0);
        mt.scrollView = strip.Add<UIScrollView>();
        mt.grid = strip.Kid("grid").Add<UIGrid>();
        mt.bg = mp.Spr("bg");
        mt.bg.Tw<TweenPosition>(0.1f);
        mt.mountainArea = mp.Spr("mountainArea");
        mt.mountainArea.Tw<TweenPosition>(0.1f);
        mt.momument = mp.Spr("momument", null, false);
        mt.passData = mt.momument.Lbl("passData");
        mt.baiji = mp.Btn("baiji", "baiji", false);
        mt.baiji.Spr("prompt", null, false);
        mt.rewardson = Reward("rewardson");
        mt.rewardcoin = Reward("rewardcoin");
        mt.rewardspeed = Reward("rewardspeed");
        mt.openLevel = mp.Btn("openLevel", null, false);
        mt.openLevel.Tw<TweenPosition>(1f);
        mt.openLevel.Fade(0f, 1f, 1f);
        mt.openLevel.Spr("newbie", "arraw");
        mt.zhisouArraw = mp.Spr("zhisouArraw", "arraw", false);
        // This fade is enabled, but its object starts inactive, so it runs only once the object is
        // shown.
        mt.zhisouArraw.Fade(1f, 0f, 3f, true);
        mt.SystemError = SystemAlert();

        // MainScene.Build finds this child by the name MountainCtr to hang the tutorial's arrawMB
        // on it.
        var mcGo = mp.Kid("MountainCtr");
        var mc = mcGo.Add<MountainCtr>();
        mc.mountainBtn = mcGo.Btn("mountain", "mountain");
        mc.mountainBtn.Tw<TweenPosition>(0.1f);
        mc.effect = mc.mountainBtn.Spr("effect", null, false);
        mc.effstr = new[] { "effect_1", "effect_2", "effect_3" };
        // crit and dmg are the templates from Templates, which Build runs before Mountains.
        mc.showHPcost = crit;
        mc.showHPcostN = dmg;
        var skills = mp.Kid("skills");
        for (int i = 0; i < 6; i++)
        {
            // i = 0 gives a child named "skill1000" with sprite "40000" and skillIdx 1000; i = 5
            // gives "skill1005", "40005" and 1005.
            var b = skills.Btn("skill" + (1000 + i), "4000" + i);
            var sc = b.Add<MoutainSkillCtr>();
            sc.skillIdx = 1000 + i;
            sc.btn = b;
            sc.UsingS = b.Spr("usetime", null, false);
            sc.UsingS.Add<UIProgressBar>();
            sc.desc = b.Spr("desc", "desc_bg");
            sc.desc.Lbl("Label");
            sc.star = b.Spr("star", null, false);
            sc.star.Tw<TweenScale>(0.5f).from = Vector3.zero;
            var arraw = b.Spr("arraw", "arraw", false).gameObject;
            // Only the first skill's arraw is kept on the Mountain script.
            if (i == 0)
                mt.skillarraw = arraw;
            // Fill comes after the hand-set fields, so they are kept; its time and fire children
            // start hidden.
            sc.Fill("time fire");
            mc.skill.Add(b);
        }
        mc.FinalMask = mcGo.Kid("FinalMask", false);
        mc.say = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            // say0 and say1 start active and say2 starts hidden, all under the inactive FinalMask.
            mc.say[i] = mc.FinalMask.Lbl("say" + i, "", i < 2);
            mc.say[i].Tw<TweenPosition>(0.5f);
            mc.say[i].Fade(0f, 1f, 0.5f);
        }
        mc.say[2].Tw<TweenColor>(0.5f).style = UITweener.Style.PingPong;
        var finalBg = mc.FinalMask.Kid("finalBg");
        mc.finalBg = finalBg.transform;
        finalBg.Spr("Bg3", null, false).Tw<TweenPosition>(3f, true);
        finalBg.Spr("Bg4", null, false);
        var finalMan = mc.FinalMask.Kid("finalMan");
        mc.finalMan = finalMan.transform;
        for (int i = 1; i <= 4; i++)
        {
            // MAN1 to MAN3 start active and MAN4 hidden. For i = 2 the frames are "30002_1" and
            // "30002_2", looped at 5 fps.
            var man = finalMan.Spr("MAN" + i, null, i < 4);
            man.Tw<TweenPosition>(2f, true).style = UITweener.Style.PingPong;
            var fs = man.Add<FrameSprite>();
            fs.frameName = new[] { "3000" + i + "_1", "3000" + i + "_2" };
            fs.fps = 5;
            fs.loopType = FrameSprite.LoopType.loop;
        }

        var easterRoot = mp.Kid("easterRoot");
        var me = Easter(easterRoot);
        // The second entry exists only because Easter has already created an HProot under
        // easterRoot; without it, Find returns null.
        mc.HProots = new[] { mcGo.Kid("HProot").transform, easterRoot.transform.Find("HProot") };
        mc.showHProot = mc.HProots[0];
        // HProots and showHProot are set before this Fill; TimeLimit starts hidden.
        mc.Fill("TimeLimit");

        var re = mp.Kid("randomEvent");
        re.Add<RandomEvent>();
        // Each call adds one RandomEventInfo to the same object. The weights are 100, 30, 50, 50,
        // 30 and 20.
        Event(re, 1, "coin", 0, 10, 100, 1);
        Event(re, 2, "coin", 0, 50, 30, 5);
        Event(re, 3, "building", 1, 5, 50, 2);
        Event(re, 4, "son", 0, 1000, 50, 1);
        Event(re, 5, "son", 0, 1001, 30, 3);
        Event(re, 6, "son", 0, 1002, 20, 5);
        var rr = mp.Kid("randomReward").Add<RandomReward>();
        rr.RewardBtnPos = new Vector3[9];
        for (int i = 0; i < 9; i++)
            rr.RewardBtnPos[i] = new Vector3(-200 + i % 3 * 200, 200 - i / 3 * 150, 0);
        rr.cbReward = mp.Btn("cbReward", null, false);
        rr.cbReward.Tw<TweenPosition>(1f);
        rr.cbReward.Fade(0f, 1f, 1f, true);
        rr.cbReward.Lbl("Label", "", false);
        rr.sonReward = mp.Btn("sonReward", "20610", false);
        rr.sonReward.transform.localPosition = new Vector3(180, 350, 0);
        rr.sonReward.Tw<TweenColor>(0.2f).from = Color.red;
        rr.sonReward.Fade(1f, 0f, 2f);
        // The random reward refers to the same skill collection that the MountainCtr loop filled.
        rr.skillBtns = mc.skill;
        rr.Fill();
        // The Mountain script is filled last, so every field set above is kept.
        mt.Fill();
    }

    static UISprite Reward(string name)
    {
        // A hidden sprite named after the reward, with a Label child for its text.
        var s = mp.Spr(name, null, false);
        s.Lbl("Label");
        return s;
    }

    static void Event(GameObject go, int id, string type, int level, int count, int weight, int mlevel)
    {
        var e = go.Add<RandomEventInfo>();
        e.eventID = id;
        e.eventType = type;
        e.level = level;
        e.count = count;
        e.weight = weight;
        e.mlevelLimit = mlevel;
    }

    static mEaster Easter(GameObject root)
    {
        // The root's move tween is added disabled, and the other tweens here are disabled too, so
        // the figure stays still until a script starts them.
        root.Add<TweenPosition>().enabled = false;
        var body = root.Spr("zhisou", "30041_1");
        body.Add<Button>();
        body.Tw<TweenColor>(0.2f).from = Color.red;
        body.Fade(0f, 1f, 0.5f);
        body.Tw<TweenScale>(1f);
        body.Tw<TweenRotation>(1f).to = new Vector3(0, 0, 720);
        // This HProot is the child that Mountains fetches for mc.HProots.
        root.Kid("HProot");
        var me = body.Add<mEaster>();
        me.sprite = body;
        me.easterRoot = root;
        me.say = root.Spr("sayBox", null, false).Lbl("say");
        me.sayContent = new[] { "愚公，你挖不动的！", "哈哈，再使点劲！", "这点力气还想移山？" };
        me.startBtn = mp.Btn("startBtn", null, false);
        me.alert = mp.Lbl("alert");
        me.alert.Tw<TweenPosition>(0.5f);
        me.alert.Fade(0f, 1f, 1f);
        for (int x = 0; x < 7; x++)
        {
            // For x = 0 the loop adds "30040_1" and "30040_2" to EasterSprite and "30040_3" and
            // "30040_4" to KillSprite, giving fourteen names in each list.
            me.EasterSprite.Add("3004" + x + "_1");
            me.EasterSprite.Add("3004" + x + "_2");
            me.KillSprite.Add("3004" + x + "_3");
            me.KillSprite.Add("3004" + x + "_4");
        }
        var star = mp.Spr("star", null, false);
        star.Tw<TweenScale>(0.5f).from = Vector3.zero;
        me.star = star.gameObject;
        for (int i = 0; i < 10; i++)
        {
            // Slot 0 is RewardSkill, slot 1 is mountainRD, and slots 2 to 9 are eight children
            // that share the name coinRD; mEaterRd keeps them in this order.
            string name = i == 0 ? "RewardSkill" : i == 1 ? "mountainRD" : "coinRD";
            var rd = mp.Btn(name, name, false);
            rd.Tw<TweenPosition>(1f);
            rd.Fade(1f, 0f, 1f);
            // Every slot except RewardSkill gets a hidden Label.
            if (i > 0)
                rd.Lbl("Label", "", false);
            var r = rd.Add<mEaterRD>();
            r.InitialFrom = Vector3.zero;
            r.InitialTo = new Vector3(0, -100, 0);
            me.mEaterRd.Add(rd.gameObject);
        }
        // HP and HPcount start hidden.
        me.Fill("HP HPcount");
        return me;
    }

    static GameObject SystemAlert()
    {
        // The whole alert starts hidden because its root is inactive.
        var go = mp.Kid("systemAlert", false);
        var sa = go.Add<SystemAlert>();
        var box = go.Kid("SystemAlertBox");
        sa.SystemAlertBox = box;
        sa.desc = box.Lbl("desc");
        sa.testbtn = box.Btn("testbtn");
        sa.closeBtn = box.Btn("closeBtn", null, false);
        sa.closeBtn.Lbl("Label", "关闭");
        sa.falseBaiji = go.Btn("falseBaiji", "baiji", false);
        var coin = go.Spr("Coin", "70000", false);
        coin.Lbl("Label");
        coin.Tw<TweenPosition>(0.5f);
        coin.Fade(1f, 0f, 1f);
        sa.Coin = coin.gameObject;
        return go;
    }

    static GameObject OpenAni()
    {
        // The opening fight is built under ui with an inactive root, so its scripts wake only when
        // it is shown.
        var go = ui.Kid("OpenAni", false);
        var o = go.Add<OpenAni>();
        o.fightBg = go.Spr("fightBg", null, false).gameObject;
        o.bg = go.Spr("bg", "fight_bg");
        o.bg.Tw<TweenPosition>(0.1f);
        o.area = go.Spr("area");
        o.area.Tw<TweenPosition>(0.1f);
        var hpBar = go.Spr("hpLen", "hp");
        o.hpLen = hpBar.Add<UIProgressBar>();
        var walker = go.Kid("walker");
        walker.Add<TweenPosition>().enabled = false;
        o.zhiMan = walker.Btn("zhiMan", "30010_1");
        o.zhiMan.Tw<TweenColor>(0.2f).from = Color.red;
        o.zhiMan.Tw<TweenRotation>(1f).to = new Vector3(0, 0, 720);
        var ts = o.zhiMan.Tw<TweenScale>(1f);
        ts.to = Vector3.zero;
        o.arrawZhiMan = go.Kid("arrawZhiMan", false);
        o.arrawZhiMan.Spr("arrawM", "arraw").Fade(1f, 0f, 1.5f);
        o.say = go.Lbl("say", "智叟：好弱的攻击啊，来，用点力，用点力！", false);
        o.say.Tw<TweenPosition>(0.5f, true);
        o.say.Fade(0f, 1f, 0.5f, true);
        // The damage and crit templates are reused here.
        o.hpPerfab = dmg;
        o.BaojiPerfab = crit;
        var star = go.Spr("star", null, false);
        star.Tw<TweenScale>(0.5f).from = Vector3.zero;
        o.star = star.gameObject;
        o.house = go.Spr("house", "10000", false).gameObject;
        o.hpRoot = go.Kid("hpRoot").transform;
        o.alert = go.Lbl("alert", "警告！智叟来袭！", false);
        o.alert.Fade(0f, 1f, 1.5f, true);
        o.alert.Tw<TweenPosition>(0.5f);
        o.deadSay = go.Spr("deadSay", "KO", false);
        o.skillLabelShow = new GameObject[4];
        var skills = new List<OpenAniSkillCtr>();
        for (int i = 0; i < 4; i++)
        {
            // The four skills use the first four SkillName entries; skillIdx runs from 1 to 4.
            var l = go.Lbl("skillLabel" + (i + 1), SkillName[i], false);
            l.Tw<TweenScale>(1f);
            l.Fade(1f, 0f, 1f);
            o.skillLabelShow[i] = l.gameObject;
            var b = go.Btn("skill" + (i + 1), "4000" + i);
            var sc = b.Add<OpenAniSkillCtr>();
            sc.skillIdx = i + 1;
            sc.lockUI = b.Spr("lock").gameObject;
            sc.Arraw = b.Spr("arraw", "arraw", false).gameObject;
            sc.UsingS = b.Spr("usetime", null, false);
            sc.UsingS.Add<UIProgressBar>();
            sc.fire = b.Spr("fire", null, false);
            if (i > 0)
                skills[i - 1].nextArraw = sc.Arraw;
            skills.Add(sc);
            o.skill.Add(b.gameObject);
        }
        foreach (var sc in skills)
            sc.Fill("time");
        o.arrawSkill = skills[0].Arraw;
        o.danmuRoot = go.Kid("danmu").transform;
        // The danmu label template lives under the inactive Prefabs root, with a 4 second move
        // tween that starts disabled.
        var danmu = pre.Kid("danmu").Add<UILabel>();
        danmu.Tw<TweenPosition>(4f);
        o.danmuPerfab = danmu.gameObject;
        return go;
    }
}
