/*
 * Plays the store and side screens of the example through Play.Screens. Most runs start from a
 * save past the opening, with PlayerPrefs entries (type, key, value) appended by Set to give
 * balances, owned items and progress. Each s[i] is the i-th look of the launch. Several tests end
 * with quit and then read saved values back with Pref, which returns the last entry written for a
 * key.
 */
using System.Text.RegularExpressions;
using Xunit;
using static Play;

// Issue 4's jobs (store, skills, toy, achievements, WeChat share, level-limit box, system alert, lists),
// played through example/; saves are prepared with PlayerPrefs entries where the game would take hours.
public class StoreJobsTests
{
    /// <summary>
    /// Path prefixes of the store's item grid and of the achievement types.
    /// </summary>
    const string Root = "/store/root/", Ach = "/achi/types/";

    [Fact]
    public void Job05_TheStoreShowsItemStates_BuysWithDescendantsAndCoins_ItemsTakeEffect()
    {
        // The save holds 10000 descendants, ten level1 buildings and 100 coins. s[0]–s[2] show the
        // store flag and item states, s[3] 豪宅 still locked, s[4] the owned 茅屋's info, and s[5] the
        // title after 100 s. s[6]–s[8] cover buying 印度草 for 200 and s[9]–s[10] buying 5号电池 for 100
        // coins. Then 100 house taps unlock 豪宅 for s[11]–s[15].
        var s = Screens(Set(PastOpening(), "s history_count 10000", "i level_1_amount 10", "s coin 100"), "wait 2.5",
            "look storeBtn", "tap storeBtn", "look storeBtn", "look store/root", "tap 豪宅", "look MessageBox", "tap 茅屋", "look MessageBox",
            "tap MessageBox/closeBtn", "wait 100", "look title", "tap 印度草", "look BuyDialog", "tap buyBtn", "look MessageBox",
            "tap MessageBox/closeBtn", "wait 0.2", "look title", "tap 5号电池", "look BuyDialog", "tap buyBtn", "look 5号电池", "tap gameBtn", Rep(100, "tap house"),
            "tap level1/addBtn", "tap buyBtn", "tap BuyDialog/closeBtn", "look storeBtn", "tap storeBtn", "look 豪宅", "tap 豪宅",
            "look BuyDialog", "tap buyBtn", "tap gameBtn", "look house", "tap house", "look house");
        Assert.Contains("storeBtn/storeFlag: [newflag]", s[0]);
        Assert.DoesNotContain("storeFlag", s[1]);
        foreach (string line in new[] { "茅屋/buyFlag", "豪宅/lockFlag", "别墅/lockFlag", "5号电池/newFlag", "印度草/newFlag", "万年印度草/lockFlag" })
            Assert.Contains(Root + line + ": [", s[2]);
        Assert.Contains(Root + "九阳真经/icon: [40075]", s[2]);
        Assert.Contains("UI/MessageBox/lockLabel: 点击房子100次后解锁。", s[3]);
        Assert.Contains("UI/MessageBox/clueLabel: 遮风挡雨的小茅屋", s[4]);
        Assert.DoesNotContain("lockLabel", s[4]);
        Assert.Contains("UI/BuyDialog/priceLabel: 200儿孙", s[6]);
        Assert.Contains("繁殖速度又提升了2倍", s[7]);
        // 印度草 raises the rate of the ten level1 buildings from 1.0/s to 2.0/s.
        Assert.Contains("UI/title/speed: 2.0/秒", s[8]);
        // Production before the purchase stays at the old rate: only the price comes off.
        Assert.InRange(Total(s[8]), Total(s[5]) - 200, Total(s[5]) - 195);
        Assert.Contains("UI/BuyDialog/priceLabel: 100金币", s[9]);
        Assert.Contains(Root + "5号电池/buyFlag: [buyFlag]", s[10]);
        // 豪宅's gate opens after the 100 taps, so the store button flags something new again.
        Assert.Contains("storeBtn/storeFlag: [newflag]", s[11]);
        Assert.Contains(Root + "豪宅/newFlag: [newFlag]", s[12]);
        Assert.DoesNotContain("lockFlag", s[12]);
        Assert.Contains("UI/BuyDialog/priceLabel: 5,000儿孙", s[13]);
        // Owning 豪宅 changes the house sprite, and a tap now adds 20 where it added 1.
        Assert.Contains("/game/house: [10010]", s[14]);
        Assert.Contains("/game/house/Hp: +20", s[15]);
    }

    [Fact]
    public void Job06_SkillLevelsAreBoughtWithDescendantsThenCoins_AtMaxLevelOnlyTheInfoBox()
    {
        // The first level costs 25,000 descendants and the second 100,000 (s[1]–s[3]). From the
        // third level on the price is in coins (s[4]). Eight coin purchases reach LV:10, where the
        // dialog closes and only the info box opens (s[5]–s[9]).
        string data = Set(PastOpening(), "s history_count 200000", "s coin 5000", "i mSkill_1004_opened 1");
        var s = Screens(data, "wait 2.5", "tap storeBtn", "look 智商压制", "tap 智商压制", "look BuyDialog", "tap buyBtn",
            "look BuyDialog", "look 智商压制", "tap buyBtn", "look BuyDialog", Rep(8, "tap buyBtn"), "look BuyDialog", "look MessageBox",
            "look 智商压制", "tap MessageBox/closeBtn", "tap 智商压制", "look BuyDialog", "look MessageBox", "wait 0.2", "look title", "quit");
        Assert.Contains("/sroot/智商压制/newFlag: [newFlag]", s[0]);
        Assert.DoesNotContain("LV:", s[0]);
        Assert.Contains("UI/BuyDialog/priceLabel: 25,000儿孙", s[1]);
        Assert.Contains("UI/BuyDialog/priceLabel: 100,000儿孙", s[2]);
        Assert.Contains("/sroot/智商压制/level: LV:1", s[3]);
        Assert.Contains("UI/BuyDialog/priceLabel: 200金币", s[4]);
        Assert.Contains("error: no active BuyDialog", s[5]);
        Assert.Contains("UI/MessageBox/titleLabel: 智商压制", s[6]);
        Assert.Contains("/sroot/智商压制/level: LV:10", s[7]);
        Assert.Contains("error: no active BuyDialog", s[8]);
        Assert.Contains("UI/MessageBox/titleLabel: 智商压制", s[9]);
        // 200000 less 25,000 and 100,000 leaves 75000; the eight coin levels cost 4400 in all,
        // recorded under history_coin_cost.
        Assert.Equal(75000, Total(s[10]));
        Assert.Equal("4400", Pref(data, "history_coin_cost"));
    }

    [Fact]
    public void Job07_TheToyNeedsTheBattery_ThenToysCost100_1000_10000UpToTheCap()
    {
        // Without 5号电池, the lighting button and the store toy both give the same refusal, while
        // tutorial arrows point to the store and then to the battery.
        var s = Screens(Set(PastOpening(), "s history_count 20000", "s coin 100"), "wait 2.5", "tap lighting", "look MessageBox",
            "look arraw3", "tap MessageBox/closeBtn", "tap storeBtn", "look 5号电池/arraw", "tap toy", "look MessageBox",
            "tap MessageBox/closeBtn", "tap 5号电池", "tap buyBtn", "look 5号电池", "look toy", "tap toy", "look BuyDialog", "tap buyBtn",
            "look BuyDialog", "tap buyBtn", "look BuyDialog", "tap buyBtn", "look BuyDialog", "look toy", "tap toy", "look MessageBox",
            "tap gameBtn", "wait 0.2", "look title", "look lighting");
        Assert.Contains("UI/MessageBox/clueLabel: 需要先在商店买5号电池才能使用电击玩具。", s[0]);
        Assert.Contains("storeBtn/arraw3: [arraw]", s[1]);
        Assert.Contains(Root + "5号电池/arraw: [arraw]", s[2]);
        Assert.Contains("需要先在商店买5号电池", s[3]);
        Assert.DoesNotContain("arraw", s[4]);
        Assert.Contains("/store/toy/currLabel: X0", s[5]);
        Assert.Contains("/store/toy/maxLabel: （最大：3）", s[5]);
        // Toys cost 100, 1,000 and 10,000 for the first, second and third; after the third the
        // dialog closes at the cap of 3 (s[9]).
        Assert.Contains("UI/BuyDialog/priceLabel: 100儿孙", s[6]);
        Assert.Contains("UI/BuyDialog/countLabel: 已拥有：0", s[6]);
        Assert.Contains("UI/BuyDialog/priceLabel: 1,000儿孙", s[7]);
        Assert.Contains("UI/BuyDialog/priceLabel: 10,000儿孙", s[8]);
        Assert.Contains("UI/BuyDialog/countLabel: 已拥有：2", s[8]);
        Assert.Contains("error: no active BuyDialog", s[9]);
        Assert.Contains("/store/toy/currLabel: X3", s[10]);
        Assert.Contains("UI/MessageBox/clueLabel: 电击一下，儿孙们更有干劲！", s[11]);
        // 20000 less 100 + 1,000 + 10,000 is 8900; 5号电池 is paid in coins, so it takes no
        // descendants.
        Assert.Equal(8900, Total(s[12]));
        Assert.Contains("/game/lighting/amountLabel: X3", s[13]);
    }

    [Fact]
    public void Job13_ReachedAchievementsShowTheirBonus_ClaimsPayAndLowerTheBadge_ShareOpensThePanel()
    {
        // The save holds 100 clicks, item 21, ten level1 buildings, 5 crits and skill 1001 at
        // level 1; with these entries the badge shows 6.
        string data = Set(PastOpening(), "s click_times 100", "i item_21_count 1", "i level_1_amount 10", "i achivementbaojiTimes 5",
            "s mSkill_1001_level 1");
        var s = Screens(data, "wait 2.5", "look achiBtn", "tap achiBtn", "wait 0.1", "look HitCount", "look Product",
            "tap HitCount/Detail/list/achievement", "look achiBtn", "look HitCount", "tap WeiXin/close", "wait 1", "look HitCount",
            "tap Item/Detail/list/achievement", "tap WeiXin/close", "tap Lucky/Detail/list/achievement", "tap Excavate/Detail/list/achievement",
            "look achiBtn", "wait 0.2", "look title", "tap systemBtn", "look stat", "tap achiBtn", "tap HitCount/Detail/list/achievement/share",
            "look WeiXin", "quit");
        // Claiming HitCount drops the badge from 6 to 5, and the run closes the WeiXin panel right
        // after; the entry then shows a share icon in place of the bonus.
        Assert.Contains("achiBtn/achiFlag/achiHitCount: 6", s[0]);
        Assert.Contains(Ach + "HitCount/Detail/list/achievement/bonus: 领取奖励", s[1]);
        Assert.Contains(Ach + "HitCount/achiCount/Label: 1", s[1]);
        Assert.Contains(Ach + "Product/achiCount/Label: 2", s[2]);
        Assert.Contains("achiHitCount: 5", s[3]);
        Assert.DoesNotContain("bonus", s[4]);
        Assert.DoesNotContain("achiCount", s[4]);
        Assert.Contains("/achievement/share: [60005]", s[4]);
        Assert.DoesNotContain("coinNum", s[5]);
        // Three more claims (Item, Lucky, Excavate) bring the badge down to 2.
        Assert.Contains("achiHitCount: 2", s[6]);
        Assert.Contains("UI/title/speed: 105.0/秒", s[7]);
        Assert.Contains("/stat/attCount: 1.05倍", s[8]);
        Assert.DoesNotContain("baojiAttCount: 100%", s[8]);
        Assert.Contains("UI/WeiXin/input: 我达成了成就「一指神功」", s[9]);
        // The claims leave 10 coins in the save.
        Assert.Equal("10", Pref(data, "coin"));
    }

    [Fact]
    public void Job14_FirstSharePays5000_ThenNothingWithinThreeHours_Then20Coins_AchievementShares20()
    {
        // An achievement entry is set as JSON so that an achievement share is available later in
        // the run.
        string data = Set(PastOpening(), "s achievement {\"301\":0}");
        var s = Screens(data, "wait 2.5", "tap systemBtn", "look shareInfo", "tap shareBtn", "look WeiXin", "tap submit",
            "look MessageBox", "wait 0.2", "look title", "look shareInfo", "tap shareBtn", "tap submit", "look MessageBox", "wait 0.2",
            "look title", "tap achiBtn", "tap HitCount/Detail/list/achievement/share", "look WeiXin", "tap submit", "look MessageBox",
            "wait 0.1", "look HitCount", "quit");
        // The first share pays 5000 descendants. A second share right after only thanks and shows
        // a countdown from 3:00:00, so the total stays at 5000.
        Assert.Contains("/shareInfo/func: 首次分享送5000儿孙", s[0]);
        Assert.Contains("/shareInfo/desc: 分享微信", s[0]);
        Assert.Contains("UI/WeiXin/desc: 首次分享到微信朋友圈，奖励5000儿孙！", s[1]);
        Assert.Contains("UI/MessageBox/clueLabel: 分享成功，获得5000个儿孙！", s[2]);
        Assert.Equal(5000, Total(s[3]));
        Assert.Contains("/shareInfo/func: 分享得20金币", s[4]);
        // The countdown may have run a few seconds between the share and the look.
        Assert.Matches("/shareInfo/desc: (3:00:00|2:59:5[0-9])", s[4]);
        Assert.Contains("UI/MessageBox/clueLabel: 分享成功！", s[5]);
        Assert.Equal(5000, Total(s[6]));
        // An achievement share pays 20 coins even inside the three hours, and its share button
        // then disappears from HitCount.
        Assert.Contains("UI/WeiXin/input: 我达成了成就「一指神功」", s[7]);
        Assert.Contains("UI/MessageBox/clueLabel: 分享成功，获得20金币！", s[8]);
        Assert.DoesNotContain("share", s[9]);
        Assert.Equal("20", Pref(data, "coin"));
        // An hour ago by the clock the game compares with (local time, read back as UTC ticks).
        long hourAgo = DateTime.Now.AddHours(-1).ToFileTimeUtc();
        // With the last share an hour back, the countdown reads about 2:00:00 and sharing pays
        // nothing.
        s = Screens(Set(data, "s weixin " + hourAgo), "wait 2.5", "tap systemBtn", "look shareInfo", "tap shareBtn", "tap submit",
            "look MessageBox", "quit");
        Assert.Matches("/shareInfo/desc: (2:00:00|1:59:[0-5][0-9])", s[0]);
        Assert.Contains("UI/MessageBox/clueLabel: 分享成功！", s[1]);
        // A stored share time of 0 counts as long past: the countdown is gone and the share pays
        // 20 coins, making 40.
        s = Screens(Set(data, "s weixin 0"), "wait 2.5", "tap systemBtn", "look shareInfo", "tap shareBtn", "tap submit", "look MessageBox", "quit");
        Assert.Contains("/shareInfo/desc: 分享微信", s[0]);
        Assert.Contains("UI/MessageBox/clueLabel: 分享成功，获得20金币！", s[1]);
        Assert.Equal("40", Pref(data, "coin"));
    }

    [Fact]
    public void Job16_TheLevelLimitBoxRefusesWithoutCoins_300CoinsOpenLevels5To8()
    {
        // The save holds 200000 descendants and ten level1 buildings but no coins, so the 300-coin
        // unlock is refused.
        string data = Set(PastOpening(), "s history_count 200000", "i level_1_amount 10");
        var s = Screens(data, "wait 2.5", "tap level5/addBtn", "look LevelLimitBox", "tap LevelLimitBox/buyBtn", "look BuyDialog",
            "tap buyBtn", "look MessageBox", "quit");
        Assert.Contains("UI/LevelLimitBox/desc: 5~8关卡尚未开启", s[0]);
        Assert.Contains("UI/BuyDialog/priceLabel: 300金币", s[1]);
        Assert.DoesNotContain("countLabel", s[1]);
        Assert.Contains("UI/MessageBox/clueLabel: 金币不够！", s[2]);
        // With 300 coins the unlock succeeds. Level5 then offers its first building at 130,000,
        // and level8 opens BuyDialog at once with its name masked, since nothing there is owned
        // yet.
        s = Screens(Set(data, "s coin 300"), "wait 2.5", "tap level5/addBtn", "tap LevelLimitBox/buyBtn", "tap buyBtn",
            "look MessageBox", "tap MessageBox/closeBtn", "tap level5/addBtn", "look BuyDialog", "tap buyBtn", "look level5",
            "tap level8/addBtn", "look LevelLimitBox", "look BuyDialog", "quit");
        Assert.Contains("UI/MessageBox/clueLabel: 已开启5~8关卡！", s[0]);
        Assert.Contains("UI/BuyDialog/priceLabel: 130,000儿孙", s[1]);
        Assert.Contains("/game/level5/totalLabel: 月老庙X1", s[2]);
        Assert.Contains("error: no active LevelLimitBox", s[3]);
        Assert.Contains("UI/BuyDialog/nameLabel: ?????", s[4]);
        // The 300 coins spent are added to history_coin_cost, and level_limit is saved as 1.
        Assert.Equal("300", Pref(data, "history_coin_cost"));
        Assert.Equal("1", Pref(data, "level_limit"));
    }

    [Fact]
    public void Job21_TheSystemAlertJokeGivesFiveTimes5To19CoinsThenTakes40()
    {
        // Marking mountains 1–16 passed lets the run reach grid/small#16 and its baiji.
        string data = Set(PastOpening(), Enumerable.Range(1, 16).Select(i => "i mountain_" + i + "_passed 1").ToArray());
        var s = Screens(data, "wait 2.5", "tap mountainBtn", "tap grid/small#16", "tap baiji", "look systemAlert",
            Rep(5, "tap testbtn\nlook systemAlert\ntap falseBaiji\nlook systemAlert"), "tap testbtn", "look systemAlert",
            "tap systemAlert/SystemAlertBox/closeBtn", "look systemAlert", "quit");
        Assert.Contains("SystemAlertBox/desc: 警告！警告！由于您生育能力过强，导致系统内存溢出！", s[0]);
        // The odd looks s[1], s[3], s[5], s[7] and s[9] follow each testbtn tap, and each grant is
        // 5 to 19 coins with the box hidden. The even looks follow falseBaiji; s[8] and s[10] are
        // the fourth and fifth warnings.
        int sum = 0;
        for (int i = 1; i <= 9; i += 2)
        {
            int add = int.Parse(Regex.Match(s[i], "Coin/Label: \\+([0-9]+)").Groups[1].Value);
            Assert.InRange(add, 5, 19);
            sum += add;
            Assert.DoesNotContain("SystemAlertBox", s[i]);
            Assert.Contains("/systemAlert/falseBaiji: [baiji]", s[i]);
        }
        Assert.Contains("SystemAlertBox/desc: 警告！警告！系统已发现你利用BUG刷金币", s[8]);
        Assert.Contains("SystemAlertBox/desc: 你这么贪心，你妈造吗？", s[10]);
        // The sixth testbtn tap fines 40 coins, relabels the close button and removes testbtn.
        Assert.Contains("SystemAlertBox/desc: 野孩子你恶意刷BUG，罚款40金币", s[11]);
        Assert.Contains("/systemAlert/Coin/Label: -40", s[11]);
        Assert.Contains("SystemAlertBox/closeBtn/Label: 亏大了", s[11]);
        Assert.DoesNotContain("testbtn", s[11]);
        Assert.Contains("error: no active systemAlert", s[12]);
        // Expected coins are the 160 the run adds besides the alert, plus the five grants, less
        // the 40 fine.
        Assert.Equal((160 + sum - 40).ToString(), Pref(data, "coin"));
        // A balance under 40 at the sixth tap (104 + 160 + the grants, less 300 for the level-limit box) is fined
        // down to 0, not wrapped.
        data = Set(PastOpening(), Enumerable.Range(1, 16).Select(i => "i mountain_" + i + "_passed 1").Append("s coin 104").ToArray());
        Screens(data, "wait 2.5", "tap mountainBtn", "tap grid/small#16", "tap baiji", Rep(5, "tap testbtn\ntap falseBaiji"), "tap gameBtn",
            "tap level5/addBtn", "tap LevelLimitBox/buyBtn", "tap buyBtn", "tap MessageBox/closeBtn", "tap mountainBtn", "tap testbtn", "quit");
        Assert.Equal("300", Pref(data, "history_coin_cost"));
        Assert.Equal("300", Pref(data, "coin"));
    }

    [Fact]
    public void Job22_TheOwnedItemsAndAchievementsListsShowWhatIsOwned()
    {
        // Items 20 and 10 are owned. s[0] is the owned-items list, s[1] the info box of its 印度草
        // entry, and s[2] the achievements list.
        var s = Screens(Set(PastOpening(), "i item_20_count 1", "i item_10_count 1"), "wait 2.5", "tap systemBtn", "look myItems",
            "tap myItems/印度草", "look MessageBox", "tap achiBtn", "look myAchievement");
        foreach (int i in new[] { 0, 2 })
        {
            // Collects the entry names under a my… list in screen order; .NET's \w matches the
            // Chinese names.
            var names = Regex.Matches(s[i], "/(my\\w+)/(\\w+)/icon: ").Select(m => m.Groups[2].Value);
            Assert.Equal(new[] { "茅屋", "5号电池", "印度草" }, names);
        }
        Assert.Contains("UI/MessageBox/clueLabel: 草丛的产量提升2倍。", s[1]);
    }

    [Fact]
    public void Job23_TheLastAttacksPanelShowsNone_ScreensNothingOpensStayHidden()
    {
        // s[0] is the system panel and s[1] the whole UI tree; panels that were never opened must
        // print nothing.
        var s = Screens(PastOpening(), "wait 2.5", "tap systemBtn", "look system", "look UI");
        Assert.Contains("/system/shareBtn: [shareBtn]", s[0]);
        foreach (string hidden in new[] { "lastAttacks", "redPacketBtn", "moreGame" })
            Assert.DoesNotContain(hidden, s[0]);
        foreach (string hidden in new[] { "UnlockDialog", "RedPacketsBox", "UI/WeiXin", "BuyDialog" })
            Assert.DoesNotContain(hidden, s[1]);
    }
}
