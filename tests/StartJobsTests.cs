/*
 * Plays the built example as a player would, in separate processes. Each Screens call is one
 * launch that reads and writes the save in its data directory, so a second call on the same
 * directory is a relaunch. Each s[i] is the output of the i-th look command of that launch,
 * counted in order. The indices below therefore follow the look commands and skip taps and waits.
 * Times are the seconds given to wait commands.
 */
using Xunit;
using static Play;

// Issue 3's jobs, played through example/ as a player would: commands typed, the printed screen read.
public class StartJobsTests
{
    /// <summary>
    /// Path of the house under the game panel, used as a prefix for its child parts in the asserts.
    /// </summary>
    const string House = "UI/top/relate/内容/game/house";

    [Fact]
    public void Job01_FirstLaunchShowsTheSplashThenMain_LaterLaunchesGoToMainAfterTwoSeconds()
    {
        string data = NewData();
        // On the first launch, at 0.1 s only the first splash shows, at 2.1 s the second splash
        // shows, and at 2.6 s the main screen shows.
        var s = Screens(data, "wait 0.1", "look", "wait 2", "look", "wait 0.5", "look");
        Assert.Contains("UI Root/bg1: [splash1]", s[0]);
        Assert.DoesNotContain("splash2", s[0]);
        Assert.Contains("UI Root/bg2: [splash2]", s[1]);
        Assert.Contains("UI/bottom/gameBtn/Label: 嘿咻", s[2]);
        Assert.DoesNotContain("splash", s[2]);
        // On a relaunch with the same save, the start screen still shows at 1.9 s and main has
        // opened by 2.1 s, which bounds the 2 s delay on both sides.
        s = Screens(data, "wait 1.9", "look", "wait 0.2", "look");
        Assert.Contains("UI Root/GameStart: 开始游戏", s[0]);
        Assert.DoesNotContain("嘿咻", s[0]);
        Assert.DoesNotContain("splash", s[0] + s[1]);
        Assert.Contains("UI/bottom/gameBtn/Label: 嘿咻", s[1]);
    }

    [Fact]
    public void Job02_TheOpeningFightPlaysOnTheFirstRunOnly()
    {
        string data = NewData();
        // Looks: s[0] after 8 s and five taps, s[1] 4.5 s later, s[2] after the four skill taps,
        // s[3] to s[26] every 0.5 s for 12 s, and s[27] after 5 s more.
        var s = Screens(data, "wait 8", Rep(5, "tap zhiMan"), "look OpenAni", "wait 4.5", "look OpenAni",
            "tap skill1", "tap skill2", "tap skill3", "tap skill4", "look OpenAni", Rep(24, "wait 0.5\nlook OpenAni"), "wait 5", "look");
        Assert.Contains("UI/OpenAni/say: 智叟：好弱的攻击啊，来，用点力，用点力！", s[0]);
        Assert.Contains("UI/OpenAni/hpRoot/damage/Label: -", s[0]);
        Assert.Contains("UI/OpenAni/danmu/danmu: 点毛", s[0]);
        Assert.Contains("UI/OpenAni/skill1/lock: [lock]", s[0]);
        Assert.DoesNotContain("/lock:", s[1]);
        Assert.Contains("UI/OpenAni/skill1/arraw: [arraw]", s[1]);
        for (int i = 1; i <= 4; i++)
            Assert.Contains("UI/OpenAni/skillLabel" + i + ": ", s[2]);
        var later = s.GetRange(3, 24);
        // Both indices fall within the 24 timed looks, so the K.O. must show at an earlier
        // half-second step than the house line.
        int ko = later.FindIndex(x => x.Contains("UI/OpenAni/alert: K.O!!") && x.Contains("UI/OpenAni/deadSay: [KO]"));
        int house = later.FindIndex(x => x.Contains("UI/OpenAni/house: [10000]") && x.Contains("愚公：天上掉下个小茅屋"));
        Assert.True(ko >= 0 && house > ko, "K.O. then the house");
        Assert.DoesNotContain("UI/OpenAni/", s[27]);
        Assert.Contains("UI/sound/common: ♪common", s[27]);
        // The first launch's save marks the opening as played, so the relaunch shows none of it
        // after 3 s.
        s = Screens(data, "wait 3", "look");
        Assert.DoesNotContain("UI/OpenAni/", s[0]);
        Assert.Contains("UI/sound/common: ♪common", s[0]);
    }

    [Fact]
    public void Job03_TappingTheHouseAddsItsClickValue_TheTutorialMovesOnAfterFifteenTaps()
    {
        // s[0] and s[1] come before any tap, s[2] straight after the first tap, s[3] 0.2 s later,
        // s[4] after 14 taps, and s[5] and s[6] after the 15th tap.
        var s = Screens(PastOpening(), "wait 2.5", "look title", "look game", "tap house", "look game", "wait 0.2", "look title",
            Rep(13, "tap house"), "wait 0.2", "look game", "tap house", "wait 0.2", "look title", "look game");
        Assert.Equal(0, Total(s[0]));
        Assert.Contains(House + ": [10000]", s[1]);
        Assert.Contains(House + "/arraw0: [arraw]", s[1]);
        Assert.DoesNotContain("root/man:", s[1]);
        Assert.Contains(House + "/Hp: +1", s[2]);
        Assert.Contains("/game/root/man: [", s[2]);
        Assert.Equal(1, Total(s[3]));
        Assert.Contains("/arraw0:", s[4]);
        Assert.Equal(15, Total(s[5]));
        Assert.DoesNotContain("/arraw0:", s[6]);
        Assert.Contains("/game/level1/arraw: [arraw]", s[6]);
    }

    [Fact]
    public void Job04_BuildingsAreBoughtThroughBuyDialogWithTheirGates_ProductionRaisesTheTotal()
    {
        // The 240 taps fund the first level1 buildings. Level2 and level5 are refused first.
        // Level1 is then bought once at 10 and nine more times, the second at 11, which leaves too
        // little for level2's 100.
        var s = Screens(PastOpening(), "wait 2.5", Rep(240, "tap house"),
            "tap level2/addBtn", "look MessageBox", "tap MessageBox/closeBtn",
            "tap level5/addBtn", "look LevelLimitBox", "tap LevelLimitBox/closeBtn",
            "tap level1/addBtn", "look BuyDialog", "tap buyBtn", "look level1", "tap level1/addBtn", "look BuyDialog",
            Rep(9, "tap buyBtn"), "look level1", "look MessageBox", "tap MessageBox/closeBtn",
            "tap level2/addBtn", "look BuyDialog", "tap buyBtn", "look MessageBox", "look level2", "tap MessageBox/closeBtn",
            "tap closeBtn", "wait 0.2", "look title", "wait 10", "look title");
        Assert.Contains("UI/MessageBox/clueLabel: 先建造10个草丛，才能建造这个建筑。", s[0]);
        Assert.Contains("UI/LevelLimitBox/desc: 5~8关卡尚未开启", s[1]);
        Assert.Contains("UI/BuyDialog/nameLabel: ?????", s[2]);
        Assert.Contains("UI/BuyDialog/priceLabel: 10儿孙", s[2]);
        Assert.Contains("/game/level1/totalLabel: 草丛X1", s[3]);
        Assert.Contains("UI/BuyDialog/nameLabel: 草丛", s[4]);
        Assert.Contains("UI/BuyDialog/priceLabel: 11儿孙", s[4]);
        Assert.Contains("UI/BuyDialog/countLabel: 已拥有：1", s[4]);
        Assert.Contains("/game/level1/totalLabel: 草丛X10", s[5]);
        Assert.Contains("/game/level1/speedLabel: 1.0 /秒", s[5]);
        Assert.Contains("（前往商店购买印度草）", s[6]);
        Assert.Contains("UI/BuyDialog/priceLabel: 100儿孙", s[7]);
        Assert.Contains("UI/MessageBox/clueLabel: 儿孙不够，继续嘿咻吧！", s[8]);
        Assert.DoesNotContain("totalLabel", s[9]);
        Assert.Contains("UI/title/speed: 1.0/秒  超越全国1%的人", s[10]);
        // There are no taps in those 10 s, so at 1.0/s about 10 are added; the range allows one
        // either way for timing.
        long before = Total(s[10]), after = Total(s[11]);
        Assert.InRange(after - before, 9, 11);
    }

    [Fact]
    public void Job17_TheStatsScreenShowsTheCounts()
    {
        // 20 taps make 20 descendants and 20 clicks; the birth label is matched against the
        // current year.
        var s = Screens(PastOpening(), "wait 2.5", Rep(20, "tap house"), "tap systemBtn", "wait 0.1", "look stat");
        foreach (string line in new[] { "totalLabel: 20人", "maxLabel: 20人", "clickTotalLabel: 20人", "clickLabel: 20次",
            "eatLabel: 0人", "autoFuckLabe: 0次", "totalEatLabel: 0人", "attCount: 1倍", "baojiCount: 5%", "baojiAttCount: 100%" })
            Assert.Contains("/system/stat/" + line, s[0]);
        Assert.Matches("/system/stat/birthLabel: .*" + DateTime.Now.Year, s[0]);
    }

    [Fact]
    public void Job18_SoundGoesOffAndOn_KeptAfterARestart()
    {
        string data = PastOpening();
        // Turning sound off swaps the switch to its _2 sprite and leaves no playing track (♪)
        // anywhere on the screen.
        var s = Screens(data, "wait 2.5", "look sound", "tap systemBtn", "tap on_off", "look on_off", "look sound");
        Assert.Contains("UI/sound/common: ♪common", s[0]);
        Assert.Contains("/system/on_off: [60100_2]", s[1]);
        Assert.DoesNotContain("♪", s[2]);
        // The relaunch starts muted from the save. Switching back gives the _1 sprite and the
        // track, and a third launch keeps the sound on.
        s = Screens(data, "wait 2.5", "look sound", "tap systemBtn", "look on_off", "tap on_off", "look on_off", "look sound");
        Assert.DoesNotContain("♪", s[0]);
        Assert.Contains("/system/on_off: [60100_2]", s[1]);
        Assert.Contains("/system/on_off: [60100_1]", s[2]);
        Assert.Contains("UI/sound/common: ♪common", s[3]);
        s = Screens(data, "wait 2.5", "look sound");
        Assert.Contains("UI/sound/common: ♪common", s[0]);
    }

    [Fact]
    public void Job19_QuitAndStartAgainKeepsTotalBuildingsItemsAndTutorialStep()
    {
        string data = PastOpening();
        // 520 taps pay for ten level1 buildings and the store item, leaving 100 to 200; quit ends
        // the launch right after the looks.
        var s = Screens(data, "wait 2.5", Rep(520, "tap house"), "tap level1/addBtn", "tap buyBtn", "tap level1/addBtn",
            Rep(9, "tap buyBtn"), "tap storeBtn", "tap 印度草", "tap buyBtn", "tap MessageBox/closeBtn", "tap gameBtn",
            "wait 0.2", "look title", "look level2/arraw", "quit");
        long total = Total(s[0]);
        Assert.InRange(total, 100, 200);
        Assert.Contains("/level2/arraw: [arraw]", s[1]);
        s = Screens(data, "wait 2.5", "look title", "look level1/totalLabel", "look level2/arraw", "tap storeBtn", "look 印度草");
        // Up to 3 more are allowed for production between the relaunch and its look.
        Assert.InRange(Total(s[0]), total, total + 3);
        Assert.Contains("草丛X10", s[1]);
        Assert.Contains("/level2/arraw: [arraw]", s[2]);
        Assert.Contains("/store/root/印度草/buyFlag: [buyFlag]", s[3]);
        // The second tutorial step (the store arrow after 5000 descendants) is kept too.
        data = Set(PastOpening(), "s click_times 200", "s history_count 6000", "i newbie 20");
        // The arrow must show on this launch and again after quit and a relaunch.
        Assert.Contains("storeBtn/arraw3: [arraw]", Screens(data, "wait 3", "look arraw3", "quit")[0]);
        Assert.Contains("storeBtn/arraw3: [arraw]", Screens(data, "wait 3", "look arraw3")[0]);
    }

    [Fact]
    public void Job20_TheTutorialArrowsFollowTheSteps()
    {
        // Looks in order: arraw0 before and after 15 taps, level1's arrow before and after opening
        // its dialog, the store arrow before and after entering the store, the item arrow before
        // and after tapping it, and level2's arrow before and after tapping its button, once 80
        // more taps have passed 100 descendants.
        var s = Screens(PastOpening(), "wait 2.5", "look arraw0", Rep(15, "tap house"), "look arraw0", "look level1/arraw",
            "tap level1/addBtn", "look level1/arraw", "tap closeBtn", Rep(215, "tap house"), "tap level1/addBtn", "tap buyBtn",
            "tap level1/addBtn", Rep(9, "tap buyBtn"), "look arraw3", "tap MessageBox/closeBtn", "tap storeBtn", "look arraw3",
            "look 印度草/arraw", "tap 印度草", "look 印度草/arraw", "tap closeBtn", "tap gameBtn", Rep(80, "tap house"), "wait 0.2",
            "look level2/arraw", "tap level2/addBtn", "look level2/arraw");
        Assert.Contains("/house/arraw0: [arraw]", s[0]);
        // A look at an object that is missing or hidden prints this error instead of a screen.
        Assert.Contains("error: no active arraw0", s[1]);
        Assert.Contains("/level1/arraw: [arraw]", s[2]);
        Assert.Contains("error: no active", s[3]);
        Assert.Contains("UI/bottom/storeBtn/arraw3: [arraw]", s[4]);
        Assert.Contains("error: no active", s[5]);
        Assert.Contains("/store/root/印度草/arraw: [arraw]", s[6]);
        Assert.Contains("error: no active", s[7]);
        Assert.Contains("/level2/arraw/arrawDesc: 这么快就100个儿孙了", s[8]);
        Assert.Contains("error: no active", s[9]);
        // At the share step (16, CLICK_STORE3) the share arrow shows on the session's first store visit.
        s = Screens(Set(PastOpening(), "i newbie 16"), "wait 2.5", "tap storeBtn", "look arrawShare", "quit");
        Assert.Contains("/store/arrawShare: [arrawShare]", s[0]);
    }

    [Fact]
    public void ABuildingBoughtLateAddsItsSpeedFromThenOnOnly()
    {
        // Ten level1 buildings at 1.0/s run for 200 s before the eleventh is bought.
        var s = Screens(Set(PastOpening(), "s history_count 5000", "i level_1_amount 10"), "wait 202.5", "look title",
            "tap level1/addBtn", "tap buyBtn", "look title");
        Assert.Contains("UI/title/speed: 1.1/秒", s[1]);
        // The two looks have no wait between them, so the drop is only the price; the 200 s
        // already produced are not recounted at the new 1.1/s.
        Assert.Equal(Total(s[0]) - 40, Total(s[1]));
    }
}
