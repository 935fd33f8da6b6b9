/*
 * Plays the mountain features through Play's scripted screens, then checks the text of the
 * looked-at UI and the prefs saved afterwards. Save builds each high-level starting save, and
 * Level and Boss are reusable script fragments. Each look in a Screens call adds one string to its
 * result in order, so an index into s counts looks. A save string is reused after play, so Pref
 * reads what the game stored.
 */
using Xunit;
using static Play;

// Issue 5's jobs (mountains, their skills, the 智叟 fights, random rewards, level 70), played through example/.
// High levels start from a save with the mountain open (speed 301) and the first `passed` levels passed.
public class MountainJobsTests
{
    /// <summary>
    /// Path prefixes for matching look output: the mountain UI, its controller, and skill paths
    /// that take the skill id after them, as in Sk + "1000".
    /// </summary>
    const string Mt = "UI/mountainUI/", Ctr = Mt + "MountainCtr/", Sk = Mt + "skills/skill";

    /// <summary>
    /// Each prefs entry is a type letter, a key and a value. total becomes history_count, and
    /// passed marks levels 1 through passed. skills opens skills 1000 to 1005, all at level 1
    /// except 1002 at level 10, none shown as new. The extra entries are added after the fixed
    /// ones.
    /// </summary>
    static string Save(string total, int passed, bool skills, params string[] more)
    {
        var prefs = new List<string> { "i level_1_amount 10", "i level_4_amount 30", "i CurrentSpeedOverTen 1", "i SonOver5000 1",
            "i Moutain_opened 1", "i newbie 20", "i mountain_arrawShowed 1", "s history_count " + total };
        for (int i = 1; i <= passed; i++)
            prefs.Add("i mountain_" + i + "_passed 1");
        for (int i = 1000; skills && i < 1006; i++)
            prefs.AddRange(new[] { "s mSkill_" + i + "_level " + (i == 1002 ? 10 : 1), "i mSkill_" + i + "_opened 1", "i skillItem_" + i + "_new 0" });
        return Set(PastOpening(), prefs.Concat(more).ToArray());
    }

    /// <summary>
    /// Selects mountain n in the level grid, taps it taps times and lets half a second pass; for
    /// example, Level(2, 5) taps mountain 2 five times.
    /// </summary>
    static string Level(int n, int taps = 1)
    {
        return "tap grid/small#" + n + "\n" + Rep(taps, "tap mountain") + "\nwait 0.5";
    }

    // Start the 智叟 fight, win it, and collect the ten pickups.
    const string Boss = "tap startBtn\nwait 2.6\ntap zhisou\nwait 6\ntap RewardSkill\ntap mountainRD\n"
        + "tap coinRD#1\ntap coinRD#2\ntap coinRD#3\ntap coinRD#4\ntap coinRD#5\ntap coinRD#6\ntap coinRD#7\ntap coinRD#8\nwait 1.5";

    [Fact]
    public void Job08_MountainsOpenAtSpeed300_TapsSpendTheTotal_PassedLevelsPayAndOpenBuildings()
    {
        // This save starts just under speed 300. s[0] shows the mountain still locked, and buying
        // one more level 3 building unlocks it, as s[1] shows.
        string data = Set(PastOpening(), "i level_1_amount 10", "i level_3_amount 2", "i level_4_amount 29", "s history_count 300000",
            "i CurrentSpeedOverTen 1", "i SonOver5000 1");
        var s = Screens(data, "wait 2.5", "tap mountainBtn", "tap mountain", "look mountainUI",
            "tap gameBtn", "tap level3/addBtn", "tap buyBtn", "wait 0.2", "look MessageBox", "look bottom", "tap MessageBox/closeBtn",
            "tap mountainBtn", "wait 0.2", "look mountainUI", "look title", "tap mountain", "look MountainCtr", "look title",
            Rep(2, "wait 0.6\ntap mountain"), "wait 1", "look mountainUI", "tap baiji", "wait 1.2", "look mountainUI", "wait 1", "look title",
            Level(2, 5), Level(3, 7), Level(4, 10), "tap grid/small#5", "look MountainCtr", Rep(6, "tap mountain"), "look MountainCtr",
            Rep(5, "tap mountain"), "look MountainCtr", Rep(6, "tap mountain"), "wait 1", "look levels");
        Assert.Contains(Mt + "lockSp: [lockSp]", s[0]);
        Assert.Contains(Mt + "lockedDesc: 繁殖速度超过300才能移山", s[0]);
        Assert.Contains(Ctr + "currHPlab: HP:1000", s[0]);
        Assert.DoesNotContain("damage", s[0]);
        Assert.Contains("繁殖速度超过300，移山功能开启！奖励50000儿孙", s[1]);
        Assert.Contains("UI/bottom/mountainBtn/arrawM: [arraw]", s[2]);
        Assert.DoesNotContain("lockSp", s[3]);
        Assert.Contains(Ctr + "arrawMB: [arraw]", s[3]);
        // A tap costs a thousandth of the total seen just before it, and that is also its damage.
        // For example, with a total of 302000, d is 302 and HP goes from 1000 to 698. Between the
        // two looks the total drops by d less the income earned meanwhile, which is allowed to be
        // up to 60.
        long t0 = Total(s[4]), d = t0 / 1000, t1 = Total(s[6]);
        Assert.Contains(Ctr + "HProot/damage/Label: -" + d, s[5]);
        Assert.Contains(Ctr + "currHPlab: HP:" + (1000 - d), s[5]);
        Assert.InRange(t0 - t1, d - 60, d);
        // After two more taps mountain 1 is down: its sprite is gone, the monument is shown with
        // its passData, and level 1 is marked selected with a reward flag.
        Assert.Contains(Ctr + "currHPlab: HP:0", s[7]);
        Assert.DoesNotContain(Ctr + "mountain:", s[7]);
        Assert.Contains(Mt + "momument: [z5]", s[7]);
        // The doubled backslashes match a literal backslash-n in the label text, not a newline.
        Assert.Matches("momument/passData: 总耗时：\\\\n[12]秒\\\\n消耗儿孙：\\\\n10[0-9]{2}\n", s[7]);
        Assert.Contains("grid/small: [z20]\n" + Mt + "levels/grid/small/index: 1\n" + Mt + "levels/grid/small/select: [select]\n"
            + Mt + "levels/grid/small/rewardflag: [rewardflag]", s[7]);
        Assert.Contains(Mt + "baiji: [baiji]", s[7]);
        // Tapping baiji pays 200 to 219 sons, 10 coins and 10 speed. These 10 coins are all the
        // coins the save holds afterwards.
        Assert.Matches("rewardson/Label: \\+2[01][0-9]\n", s[8]);
        Assert.Contains(Mt + "rewardcoin/Label: +10", s[8]);
        Assert.Contains(Mt + "rewardspeed/Label: +10", s[8]);
        Assert.Contains("UI/title/speed: 313.0/秒", s[9]);
        Assert.Equal("10", Pref(data, "coin"));
        // Mountain 5 has three HP bars. The count label goes X3, X2, X1 as taps use them up, and
        // each used bar's sprite disappears.
        Assert.Contains(Ctr + "hpLengthCount: X3", s[10]);
        Assert.Contains(Ctr + "hplength3: [hplength3]", s[10]);
        Assert.Contains(Ctr + "hpLengthCount: X2", s[11]);
        Assert.DoesNotContain(Ctr + "hplength:", s[11]);
        Assert.Contains(Ctr + "hpLengthCount: X1", s[12]);
        Assert.DoesNotContain(Ctr + "hplength2:", s[12]);
        // The grid lists levels up to 10, with 5 as the current one, and level 11 is absent.
        Assert.Contains("grid/small: [z19]\n" + Mt + "levels/grid/small/index: 5\n", s[13]);
        Assert.Contains(Mt + "levels/grid/small/index: 10", s[13]);
        Assert.DoesNotContain("index: 11", s[13]);

        // A second save has a total of 10^10 and five mountains passed. Clearing mountain 6 and
        // mountain 10, and tapping openLevel on mountain 20, each open a building.
        s = Screens(Save("10000000000", 5, false), "wait 2.5", "tap gameBtn", "tap level9/addBtn", "look MessageBox", "tap MessageBox/closeBtn",
            "tap mountainBtn", "tap startBtn", "wait 2.6", "tap zhisou", "wait 6", "look MessageBox", "tap MessageBox/closeBtn", Boss,
            "tap gameBtn", "tap level9/addBtn", "look BuyDialog", "tap BuyDialog/closeBtn", "tap mountainBtn",
            Level(7), Level(8), Level(9), Level(10), "look MessageBox", "tap MessageBox/closeBtn", "tap grid/small#11", Boss,
            string.Join("\n", Enumerable.Range(12, 9).Select(i => Level(i))), "wait 1", "look mountainUI", "tap openLevel", "look MessageBox",
            "tap MessageBox/closeBtn", "tap gameBtn", "look level11");
        Assert.Contains("UI/MessageBox/clueLabel: 移除第6座山可开启此建筑。", s[0]);
        Assert.Contains("UI/MessageBox/clueLabel: 成功开启银河系，快去建造新建筑吧！！", s[1]);
        Assert.Contains("UI/BuyDialog/nameLabel: ?????", s[2]);
        Assert.Contains("UI/MessageBox/clueLabel: 成功开启地狱之门，快去建造新建筑吧！！", s[3]);
        Assert.Contains(Mt + "mountainName: 第20座山", s[4]);
        Assert.Contains(Mt + "openLevel/newbie: [arraw]", s[4]);
        Assert.Contains("UI/MessageBox/clueLabel: 成功开启超维宇宙，快去建造新建筑吧！！", s[5]);
        Assert.Contains("/game/level11/totalLabel: 超维宇宙X1", s[6]);
    }

    [Fact]
    public void Job09_EachMountainSkillOnce_CooldownMaskAndTimer_CooldownBoughtOffWithCoins()
    {
        // Starts with 1000 coins, so one 600-coin cooldown purchase succeeds and the second fails,
        // leaving 400.
        string data = Save("10000", 2, true, "s coin 1000");
        var s = Screens(data, "wait 2.5", "tap mountainBtn", "tap skill1000", "wait 0.5", "look mountainUI",
            "tap skill1001", "tap mountain", "look MountainCtr/HProot", "look title", "tap skill1004", "tap skill1003", "wait 0.2",
            "look title", "look skills", "tap skill1002", "wait 0.1", Rep(4, "tap mountain"), "look MountainCtr/HProot",
            "tap skill1005", "wait 0.1", "look skills", "tap skill1000", "look BuyDialog", "tap buyBtn", "wait 0.1", "look skills",
            "tap skill1001", "tap buyBtn", "look MessageBox");
        // With a total of 10000, one hit takes 10000 / 1000 = 10. After skill 1001, s[1] shows a
        // hit of 20.
        Assert.Contains(Ctr + "HProot/damage/Label: -10", s[0]);
        Assert.Contains(Sk + "1000/usetime: [usetime]", s[0]);
        Assert.Contains(Sk + "1000/mask: [mask]", s[0]);
        // Cooldowns count down from ten minutes for 1000 and 1001 and from an hour for 1003.
        // Skills 1004 and 1005 show three time fields.
        Assert.Matches(Sk + "1000/time: 09:5[0-9]", s[0]);
        Assert.DoesNotContain(Sk + "1001/mask", s[0]);
        Assert.EndsWith("damage/Label: -20", s[1]);
        Assert.Contains("UI/title/speed: 301.0/秒", s[2]);
        Assert.Contains("UI/title/speed: 602.0/秒", s[3]);
        // The speed-up banks what accrued at 301 first: only the last fraction of a second counts at 602.
        Assert.InRange(Total(s[3]) - Total(s[2]), 0, 250);
        Assert.Matches(Sk + "1001/time: 09:5[0-9]", s[4]);
        Assert.Matches(Sk + "1003/time: 59:5[0-9]", s[4]);
        Assert.Matches(Sk + "1004/time: 09:5[0-9]:[0-5][0-9]", s[4]);
        Assert.Contains("HProot/crit/baoji: [baoji]", s[5]);
        Assert.Contains(Sk + "1002/star: [star]", s[6]);
        Assert.DoesNotContain(Sk + "1002/mask", s[6]);
        Assert.Matches(Sk + "1005/time: 09:5[0-9]:[0-5][0-9]", s[6]);
        Assert.Contains("UI/BuyDialog/priceLabel: 600金币", s[7]);
        Assert.Contains("UI/BuyDialog/descLabel: 技能冷却中，花费600金币可立即冷却。", s[7]);
        Assert.DoesNotContain(Sk + "1000/mask", s[8]);
        Assert.Contains(Sk + "1001/mask", s[8]);
        Assert.Contains("UI/MessageBox/clueLabel: 金币不够！", s[9]);
        Assert.Equal("400", Pref(data, "coin"));

        // The auto attack started after the first tap leaves one clear timer running: level 3 falls in about 5 s.
        data = Save("112000", 2, true);
        Screens(data, "wait 2.5", "tap mountainBtn", "tap mountain", "tap skill1000", "wait 6", "quit");
        Assert.InRange(int.Parse(Pref(data, "mountain_3_best_cost")), 4, 6);

        // A saved cooldown end a day or more away is cleared once: the star plays and goes.
        s = Screens(Save("10000", 2, true, "s mSkill_1000_dateTimeCosted " + DateTime.Now.AddDays(2).ToString("s")),
            "wait 2.5", "tap mountainBtn", "wait 0.1", "look skill1000", "wait 3", "look skill1000");
        Assert.Contains(Sk + "1000/star: [star]", s[0]);
        Assert.DoesNotContain("star", s[1]);

        // A cooldown saved under one locale is read back under another.
        data = Save("10000", 2, true);
        try
        {
            // Locale is reset in the finally block, so later Screens calls run under the default
            // locale.
            Locale = "de_DE.UTF-8";
            Screens(data, "wait 2.5", "tap mountainBtn", "tap skill1000", "wait 0.5", "quit");
        }
        finally
        {
            Locale = null;
        }
        // This run uses the default locale, so the cooldown written under de_DE must still read
        // back as about ten minutes.
        Assert.Matches(Sk + "1000/time: 09:5[0-9]", Screens(data, "wait 2.5", "tap mountainBtn", "wait 0.5", "look skill1000")[0]);
    }

    [Fact]
    public void Job10_TheZhisouFight_WinBeforeTheTimeEndsForTenPickups_ATimeOutStartsItAgain()
    {
        // With five mountains passed, the next mountain is the fight one, with 7594 HP.
        string data = Save("1000000", 5, true);
        var s = Screens(data, "wait 2.5", "tap mountainBtn", "look mountainUI", "tap startBtn", "look mountainUI", "wait 2.6", "look mountainUI",
            "tap skill1000", Rep(3, "tap zhisou"), Rep(6, "wait 0.5\nlook mountainUI"), "wait 1.5",
            "tap coinRD#1", "tap mountainRD", "tap RewardSkill", "wait 0.6", "look mountainUI", "wait 0.5", "look mountainUI");
        Assert.Contains(Mt + "startBtn: [startBtn]", s[0]);
        Assert.Contains(Ctr + "currHPlab: HP:7594", s[0]);
        Assert.DoesNotContain("zhisou", s[0]);
        Assert.Contains(Mt + "alert: ROUND 1\\n  READY", s[1]);
        Assert.Contains(Mt + "easterRoot/zhisou: [30040_1]", s[1]);
        Assert.Contains(Mt + "easterRoot/sayBox/say: 我智叟又回来啦！", s[1]);
        Assert.DoesNotContain("startBtn", s[1]);
        Assert.Contains(Ctr + "TimeLimit: Time : 30s", s[2]);
        // ko is the first look with the K.O. alert, the defeat line and HP 0. off is the first
        // look with the star and no boss sprite, and it must come after ko.
        int ko = s.FindIndex(x => x.Contains(Mt + "alert: K.O！！") && x.Contains("sayBox/say: 我一定会回来的！！！") && x.Contains("HP:0\n")),
            off = s.FindIndex(x => x.Contains(Mt + "star: [star]") && !x.Contains("easterRoot/zhisou"));
        Assert.True(ko >= 3 && off > ko, "K.O., then the boss flies off");
        Assert.DoesNotContain("TimeLimit", s[ko]);
        Assert.Contains(Mt + "RewardSkill: [RewardSkill]", s[8]);
        Assert.Contains(Mt + "mountainRD: [mountainRD]", s[8]);
        // The eight coin pickups are counted by splitting on their line; with RewardSkill and
        // mountainRD they make ten.
        Assert.Equal(8, s[8].Split(Mt + "coinRD: [coinRD]").Length - 1);
        Assert.Contains(Sk + "1000/mask", s[8]);
        // The tapped coin pickup shows a digit from X1 to X9, and the saved coins must equal 60
        // plus that digit.
        string x = System.Text.RegularExpressions.Regex.Match(s[9], "coinRD/Label: X([1-9])\n").Groups[1].Value;
        Assert.Contains(Mt + "rewardcoin/Label: +60", s[9]);
        Assert.Contains(Mt + "rewardspeed/Label: +60", s[10]);
        Assert.DoesNotContain(Sk + "1000/mask", s[9]);
        Assert.Equal((60 + int.Parse(x)).ToString(), Pref(data, "coin"));

        // Without skills, one tap at a total of 1000000 takes about 1000 off 7594, so HP is in the
        // 6000s when the 30 s run out. After that the fight resets to full HP and the start
        // button.
        s = Screens(Save("1000000", 5, false), "wait 2.5", "tap mountainBtn", "tap startBtn", "wait 2.6", "tap zhisou", "wait 29", "look mountainUI",
            "wait 1", "look mountainUI", "wait 2", "tap startBtn", "wait 2.6", "look mountainUI");
        Assert.Contains(Ctr + "TimeLimit: Time : 1s", s[0]);
        Assert.Matches("currHPlab: HP:6[0-9]{3}\n", s[0]);
        Assert.Contains(Mt + "alert: TIME OVER！！", s[1]);
        Assert.Contains(Ctr + "currHPlab: HP:7594", s[1]);
        Assert.Contains(Mt + "startBtn: [startBtn]", s[1]);
        Assert.DoesNotContain("zhisou", s[1]);
        Assert.Contains(Ctr + "TimeLimit: Time : 30s", s[2]);
        Assert.Contains(Mt + "easterRoot/zhisou: [", s[2]);
    }

    [Fact]
    public void Job11_TheRewardButtonEvery180Seconds_TheCatchableBonusAfter600Taps()
    {
        // RandomReward_Clicktimes at 599 makes the first mountain tap the 600th, which brings the
        // catchable bonus. Each 180 s round adds two looks, one before and one after its taps, so
        // round k fills s[2k-2] and s[2k-1].
        var s = Screens(Save("10000", 6, true, "i RandomReward_Clicktimes 599"), "wait 2.5", "tap mountainBtn",
            Rep(8, "wait 180\nlook cbReward\ntap cbReward\ntap cbReward\nwait 0.1\nlook cbReward"), "tap gameBtn", "look level1", "tap mountainBtn",
            "tap skill1000", "tap mountain", "wait 0.1", "look mountainUI", Rep(9, "tap sonReward"), "look MessageBox", "tap sonReward",
            "wait 0.1", "look MessageBox", "look skills");
        Assert.Contains(Mt + "cbReward: [70000]", s[0]);
        Assert.Contains(Mt + "cbReward/Label: X10", s[1]);
        Assert.Contains(Mt + "cbReward: [20100]", s[12]);
        Assert.Contains(Mt + "cbReward/Label: X5", s[13]);
        // A second tap on the floating button grants nothing more.
        Assert.Contains("/game/level1/totalLabel: 草丛X20", s[16]);
        // The bonus takes ten taps to catch. After nine there is no message, and the tenth
        // refreshes skill 1000's cooldown.
        Assert.Contains(Mt + "sonReward: [20610]", s[17]);
        Assert.Contains(Sk + "1000/mask", s[17]);
        Assert.DoesNotContain("哎呀", s[18]);
        Assert.Contains("哎呀被抓住了，真讨厌！那就满足你一个愿望吧……一闪一闪亮……看，你的技能刷新了！", s[19]);
        Assert.DoesNotContain(Sk + "1000/mask", s[20]);
    }

    [Fact]
    public void Job12_PassingLevel70PlaysTheFinalSequenceThenReturnsToTheMountains()
    {
        // At a total of 2·10^18 one tap clears mountain 70, as s[1] shows. Each of the 44 repeated
        // looks follows one second, so s[1] to s[44] cover the final sequence.
        var s = Screens(Save("2000000000000000000", 69, false), "wait 2.5", "tap mountainBtn", "look mountainUI", "tap mountain",
            Rep(44, "wait 1\nlook mountainUI"));
        Assert.Contains(Mt + "mountainName: 天帝之山", s[0]);
        Assert.Contains(Ctr + "hpLengthCount: X3", s[0]);
        Assert.Contains(Ctr + "mountain: [mountain]", s[1]);
        Assert.Contains(Ctr + "currHPlab: HP:0", s[1]);
        Assert.DoesNotContain("FinalMask", s[1]);
        // fin drops s[0], so fin[i] is s[i + 1]. The dialogue steps are found by their content and
        // must appear in this order.
        var fin = s.Skip(1).ToList();
        int mask = fin.FindIndex(x => x.Contains("FinalMask/finalMan/MAN1: [30001_")), first = fin.FindIndex(x => x.Contains("say0: 噢，天是那么蓝呀")),
            warn = fin.FindIndex(x => x.Contains("FinalMask/say2: 警告! 警告! 警告!") && x.Contains("finalBg/Bg3: [Bg3]")),
            boss = fin.FindIndex(x => x.Contains("say0: 智叟：哈哈，王屋虽死，还有太行") && x.Contains("finalMan/MAN4: [30004_")),
            pose = fin.FindIndex(x => x.Contains("say1: 愚公，你是斗不过我的，看打") && x.Contains("MAN4: [30041_1]") && x.Contains("Bg4: [Bg4]"));
        Assert.True(mask > 0 && first > mask && warn > first && boss > warn && pose >= boss, "mask, dialogue, warning, 智叟, last pose");
        foreach (string line in new[] { "地是那么宽，嘢", "资源缓冲中，请稍后……", "99%……", "什么情况？我的WIFI又断了……" })
            Assert.Contains(fin, x => x.Contains(": " + line + "\n"));
        // After 44 seconds the sequence is over, and the mountain screen is back on level 70 with
        // its monument and baiji.
        Assert.DoesNotContain("FinalMask", s[44]);
        Assert.Contains(Mt + "momument: [z6]", s[44]);
        Assert.Contains(Mt + "baiji: [baiji]", s[44]);
        Assert.Contains(Mt + "mountainName: 天帝之山", s[44]);
    }
}
