/*
 * Holds the game's shared state as statics: people counters, coin, per-level and item
 * dictionaries, and achievement status. Awake sets the single Factory instance. The population in
 * Total is the banked HistoryCount plus the time since `time` multiplied by PreSpeed, so
 * CurrSpeed, UpdateSpeed and Save each bank the elapsed amount before a new rate takes over.
 * Restore loads the counters from PlayerPrefs in Awake, and Save writes them back along with each
 * level, item, skill and mountain record. Start launches two coroutines, one to spawn people at
 * the current rate and one to trim the visible crowd. Every read of Total runs CheckAchievement,
 * which marks reached achievements and raises achievementListener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Factory : MonoBehaviour
{
    /// <summary>
    /// Loaded from the "is_first_run" key, which is 1 when nothing has been saved and 0 after any
    /// Save.
    /// </summary>
    public static int IsFirstRun = 0;

    /// <summary>
    /// Population added by taps on the house; GameUI.OnHouse adds ManualSpeed per tap.
    /// </summary>
    public static ulong ManualCount = 0L;
    /// <summary>
    /// HistoryCost and EatCost are subtracted from the population in Total.
    /// </summary>
    public static ulong HistoryCost = 0L;
    public static ulong EatCost = 0L;
    /// <summary>
    /// While this is zero, CurrSpeed's over-10 prompt can fire.
    /// </summary>
    public static ulong ShareCount = 0L;
    private static ulong _HistoryCoinCost = 0L;
    /// <summary>
    /// Coin spent so far; TotalCoin is Coin minus this. Like Coin, a real change raises
    /// NotifyAttributeChange(AttributeType.Coin), while assigning the same value raises nothing.
    /// </summary>
    public static ulong HistoryCoinCost { 
        get { return _HistoryCoinCost; }
        set {
            if (_HistoryCoinCost != value)
            {
                _HistoryCoinCost = value;
                NotifyAttributeChange(AttributeType.Coin);
            }
        }
    }
    private static ulong _Coin = 0;
    public static ulong Coin
    {
        get { return _Coin; }
        set
        {
            if (_Coin != value)
            {
                _Coin = value;
                NotifyAttributeChange(AttributeType.Coin);
            }
        }
    }

    /// <summary>
    /// Bit set of lifted limits: once ActivityLimit sets bit idx, IsLimit(idx) is false. Persisted
    /// as "level_limit".
    /// </summary>
    private static int _LevelLimitMask = 0;
    /// <summary>
    /// Recomputed by GetAchievementBounsCount as the number of achievements with a status above
    /// zero.
    /// </summary>
    public static int achieveCount = 0;											   

    /// <summary>
    /// Keyed by level index. MaxVisual, CurrSpeed and GameUI.Start skip indices 1 to 11 that are
    /// absent.
    /// </summary>
    public static Dictionary<int, Level> levels = new Dictionary<int, Level>();
    public static Dictionary<int, Item> items = new Dictionary<int, Item>();
    public static Dictionary<int, MountainInfo> mountains = new Dictionary<int, MountainInfo>();
    public static Dictionary<int, MountainSkillInfo> mountSkills = new Dictionary<int, MountainSkillInfo>();
    public static Dictionary<int, SkillItem> skillitems = new Dictionary<int, SkillItem>();
    /// <summary>
    /// Maps achievement id to status. CheckAchievement stores 1 when an achievement is reached and
    /// also turns a negative status back to 1. GetAchievementStatus reports -1 for an id that is
    /// not present.
    /// </summary>
    public static Dictionary<int, int> achievement = new Dictionary<int, int>();						

    public UILabel AppInfo;
    public Transform AllWorld;
    /// <summary>
    /// Visible-person allowance per level. Index 0 always counts; index i (1 to 11) counts only
    /// while that level's amount is above zero.
    /// </summary>
    public int[] counts;

    /// <summary>
    /// Set once the speed-over-10 prompt has shown, so it shows a single time; persisted across
    /// sessions.
    /// </summary>
    public static bool OverTen = false;

    /// <summary>
    /// Rate in people per second in force since `time`; it stays -1 until Awake first reads
    /// CurrSpeed.
    /// </summary>
    public static double PreSpeed = -1;
    /// <summary>
    /// Time.time at the moment production was last banked into HistoryCount.
    /// </summary>
    public static float time = 0;
    /// <summary>
    /// Banked automatic production, plus the 50000 bonus when the mountain opens and the 5000 gift.
    /// </summary>
    public static ulong HistoryCount = 0L;
    public static bool Over5000 = false;

    /// <summary>
    /// Cap on people drawn on screen. Example: counts {10, 5, 5, …} with levels 1 and 2 owned gives
    /// 10 + 5 + 5 = 20. When GameUI.HighFrame is false this is halved to 10, using integer
    /// division. It reads instance.counts, so Awake must have run first.
    /// </summary>
    public static int MaxVisual
    {
        get
        {
            int max = instance.counts[0];
            for (int i = 1; i <= 11; ++i)
            {
                if (!levels.ContainsKey(i))
                {
                    continue;
                }
                if (levels[i].amount > 0)
                {
                    max += instance.counts[i];
                }
            }
            if (!GameUI.HighFrame)
            {
                max /= 2;
            }
            return max;
        }
    }

    public static long baijiSpeedAdd = 0; //知名百家获得的速度
    public static float chengjiuSpeedAdd = 0; //成就获得的速度加成
    public static float baijiSpeedAdd2 = 0; //知名百家获得的速度百分比
    /// <summary>
    /// Sums each level's Speed for levels 1 to 10 and multiplies by level 11's lv11_speedAdd when
    /// that is above 1. It then adds baijiSpeedAdd, scales by (1 + chengjiuSpeedAdd) and (1 +
    /// baijiSpeedAdd2), and multiplies by MountainCtr.speedUpCount when that is positive. Example:
    /// levels summing to 200 with lv11_speedAdd 2 and chengjiuSpeedAdd 0.1 give 400, then 440. The
    /// one-time unlock checks below use the speed before the additive and percentage bonuses.
    /// </summary>
    public static double CurrSpeed
    {
        get
        {
            double speed = 0;
            for (int i = 1; i <= 10; ++i)
            {
                if (!levels.ContainsKey(i))
                {
                    continue;
                }
                speed += levels[i].Speed;
            }
            if (levels.ContainsKey(11) && levels[11].lv11_speedAdd > 1)
            {
                speed *= levels[11].lv11_speedAdd;
            }

            // Crossing 300 opens the mountain once: the tutorial moves to CLICK_MOUNTAIN and 50000
            // is banked. Mountain.isOpen keeps this from repeating.
            if (speed > 300 && !Mountain.isOpen)
            {
                NewBie.step = NewBieStep.CLICK_MOUNTAIN;
                NewBie.Redraw();
                HistoryCount += 50000;
                MessageBox.Show(string.Empty, string.Empty,  TxtReader.LocalString("factory_open_movemoutain"), string.Empty, null);
                Mountain.isOpen = true;
            }
            // Crossing 10 before any share has two outcomes. If sharing is enabled, the tutorial
            // points at the store step; otherwise 5000 is banked directly. OverTen limits either
            // branch to a single time.
            if (speed > 10 && ShareCount == 0 && !OverTen)
            {
                if (WeiXin.IsEnableShare())
                {
                    MessageBox.Show( string.Empty,  string.Empty, "子孙长得好慢，告诉你一个秘密，首次分享微信可立刻获得5000子孙哦，快去分享吧！", string.Empty, null);
                    NewBie.step = NewBieStep.CLICK_STORE3;
                    NewBie.Redraw();
                    OverTen = true;
                }
                else
                {
                    MessageBox.Show( string.Empty,  string.Empty, "子孙长得好慢，送你5000子孙，去买一座豪宅吧！", string.Empty, null);
                    HistoryCount += 5000;
                    OverTen = true;
                }
            }
            if (baijiSpeedAdd != 0)
            {
                speed = speed + baijiSpeedAdd;
            }
            if (chengjiuSpeedAdd >= 0)
            {
                speed = speed * (1 + chengjiuSpeedAdd);
            }
            if (baijiSpeedAdd2 >= 0)
            {
                speed = speed * (1 + baijiSpeedAdd2);
            }
            // CheckAchievement skips Product achievements while speedUpCount is positive, so this
            // multiplier cannot earn them.
            if (MountainCtr.speedUpCount > 0)
            {
                speed *= MountainCtr.speedUpCount;
            }
            // Every read also overwrites PreSpeed with the speed just computed, banking first what
            // accrued at the old rate, so Total does not apply a new rate to past time.
            if (speed != PreSpeed)
            {
                HistoryCount += (ulong)((Time.time - time) * PreSpeed);
                time = Time.time;
            }
            PreSpeed = speed;
            return speed;
        }
    }
    /// <summary>
    /// Population is taps plus banked production plus unbanked accrual at PreSpeed, minus costs.
    /// Example: ManualCount 100, HistoryCount 1000, 4 s since `time` at PreSpeed 5, HistoryCost 300
    /// and EatCost 0 give 100 + 1000 + 20 − 300 = 820. Each read also raises Stat.maxPeople to a
    /// new peak, fires the one-time over-5000 store prompt after more than 100 clicks, and runs
    /// CheckAchievement.
    /// </summary>
    public static ulong Total
    {
        get
        {
            ulong total = ManualCount + HistoryCount + (ulong)((Time.time - time) * PreSpeed) - HistoryCost - EatCost;
            if (Stat.maxPeople < (long)total)
            {
                Stat.maxPeople = (long)total;
            }
            if (total > 5000 && Stat.clickTimes > 100 && !Over5000)
            {
                Over5000 = true;
                NewBie.step_notify = NewBieStep.CLICK_STORE4;
                MessageBox.Show(string.Empty, string.Empty, "住着茅屋怎能找到对象，来，一起建个豪宅，招蜂引蝶功力暴涨20倍。", string.Empty, null);
                NewBie.Redraw();
            }
            CheckAchievement();
            return total;
        }
    }
    public static ulong TotalCoin
    {
        get
        {
            return Coin - HistoryCoinCost;
        }
    }

    /// <summary>
    /// Meant to be called after something changes the rate. The CurrSpeed read itself banks and
    /// resets `time` on a change. Time.time is fixed within a frame, so the banking below then adds
    /// the interval since that reset.
    /// </summary>
    public static void UpdateSpeed()
    {
        // Reading CurrSpeed overwrites PreSpeed, so the old rate is taken first.
        double oldSpeed = PreSpeed;
        if (CurrSpeed == oldSpeed)
        {
            return;
        }
        HistoryCount += (ulong)((Time.time - time) * oldSpeed);
        time = Time.time;
        PreSpeed = CurrSpeed;
    }

    /// <summary>
    /// Sets the shared instance before anything reads MaxVisual, loads the save, then takes the
    /// starting rate and clock. Hides the AppInfo panel and moves AllWorld to y = -700.
    /// </summary>
    private void Awake() {
        instance = this;
        Restore();
        PreSpeed = CurrSpeed;
        time = Time.time;

        AppInfo.transform.parent.gameObject.SetActive(false);
        AllWorld.localPosition = new Vector3(0, -700, 0);
    }
    /// <summary>
    /// Rebuilds levelAdds, takes the rate and clock again, then starts the spawn loop and the trim
    /// loop.
    /// </summary>
    void Start() {
        InitLevelAdd();
        PreSpeed = CurrSpeed;
        time = Time.time;
        StartCoroutine(Product());
        StartCoroutine(AutoDelete());
    }
    public Transform root;
    private static Factory instance;
    public GameUI game;

    #region 数量
    public static bool IsOpen(int level)
    {
        return GetLevelAmount(level) > 0;
    }
    /// <summary>
    /// Indexes levels directly, so the level must be present; IsOpen and TotalOpen depend on this.
    /// </summary>
    public static long GetLevelAmount(int level)
    {
        return levels[level].amount;
    }
    
    /// <summary>
    /// Count of item idx, or 0 when items has no such key.
    /// </summary>
    public static long IsBuyItem(int idx)
    {
        return items.ContainsKey(idx)?items[idx].count:0;
    }
    /// <summary>
    /// Number of levels from 1 to 11 whose amount is above zero.
    /// </summary>
    public static int TotalOpen
    {
        get { 
            int open = 0;
            for (int i = 1; i <= 11; ++i)
            {
                if (IsOpen(i))
                {
                    ++open;
                }
            }
            return open;
        }
    }
    #endregion
    #region 存档
    /// <summary>
    /// Banks accrual first, so the stored HistoryCount covers time up to now. Counters are written
    /// as strings because PlayerPrefs only stores int, float and string, and flags are written as
    /// 0/1 ints. Then each level, item, skill, mountain and mountain-skill record saves itself, and
    /// PlayerPrefs.Save flushes everything.
    /// </summary>
    public static void Save()
    {
        HistoryCount += (ulong)((Time.time - time) * PreSpeed);
        time = Time.time;
        PreSpeed = CurrSpeed;
        PlayerPrefs.SetString("is_first_run", "0");
        PlayerPrefs.SetString("manual_count", ManualCount.ToString());
        PlayerPrefs.SetString("history_cost", HistoryCost.ToString());
        PlayerPrefs.SetString("eat_cost", EatCost.ToString());
        PlayerPrefs.SetString("history_count", HistoryCount.ToString());
        PlayerPrefs.SetString("history_coin_cost", HistoryCoinCost.ToString());
        PlayerPrefs.SetString("coin", Coin.ToString());
        PlayerPrefs.SetString("level_limit", _LevelLimitMask.ToString());
        PlayerPrefs.SetString("share_count", ShareCount.ToString());
        PlayerPrefs.SetString("achievement", ParseAchievementToJosn()); //成就
        PlayerPrefs.SetInt("lastbutton", MountainCtr.lastButton);
        PlayerPrefs.SetFloat("achieveAddAtk", MountainCtr.achivementAddAtk);
        PlayerPrefs.SetFloat("achivementAddBaoji", MountainCtr.achivementAddBaoji);
        PlayerPrefs.SetInt("achivementclickTimes", MountainCtr.achivementclickTimes);
        PlayerPrefs.SetInt("achivementbaojiTimes", MountainCtr.achivementbaojiTimes);
        PlayerPrefs.SetFloat("achivementCost", MountainCtr.achivementCost);
        PlayerPrefs.SetFloat("mountainBaoji", MountainCtr.baoji);
        PlayerPrefs.SetInt("Moutain_opened", Mountain.isOpen ? 1 : 0);
        PlayerPrefs.SetString("baijiSpeedAdd", baijiSpeedAdd.ToString());
        PlayerPrefs.SetFloat("chengjiuSpeedAdd", chengjiuSpeedAdd);
        PlayerPrefs.SetFloat("baijiSpeedAdd2", baijiSpeedAdd2);
        PlayerPrefs.SetInt("CurrentSpeedOverTen", OverTen ? 1 : 0);
        PlayerPrefs.SetInt("SonOver5000", Over5000 ? 1 : 0);
        foreach (Level level in levels.Values)
        {
            level.Save();
        }
        foreach (Item item in items.Values)
        {
            item.Save();
        }
        foreach (SkillItem skill in skillitems.Values) //百家技能
        {
            skill.Save();
        }
        foreach (MountainInfo mountain in mountains.Values)
        {
            mountain.Save();
        }
        foreach (MountainSkillInfo mountSkill in mountSkills.Values)
        {
            mountSkill.Save();
        }
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Reverses Save for the shared counters, with defaults when a key is absent: is_first_run 1,
    /// mountainBaoji 0.05, and achievements from an empty JSON object. Setting HistoryCoinCost and
    /// Coin raises attribute notifications when the values change. CheckAchievement runs right
    /// after achievements load, before the mountain and bonus fields below are restored.
    /// </summary>
    public static void Restore()
    {
        IsFirstRun = Convert.ToInt32(PlayerPrefs.GetString("is_first_run", "1"));
        ManualCount = Convert.ToUInt64(PlayerPrefs.GetString("manual_count", "0"));
        HistoryCost = Convert.ToUInt64(PlayerPrefs.GetString("history_cost", "0"));
        EatCost = Convert.ToUInt64(PlayerPrefs.GetString("eat_cost", "0"));
        HistoryCount = Convert.ToUInt64(PlayerPrefs.GetString("history_count", "0"));
        HistoryCoinCost = Convert.ToUInt64(PlayerPrefs.GetString("history_coin_cost", "0"));
        Coin = Convert.ToUInt64(PlayerPrefs.GetString("coin", "0"));
        _LevelLimitMask = Convert.ToInt32(PlayerPrefs.GetString("level_limit", "0"));
        ShareCount = Convert.ToUInt32(PlayerPrefs.GetString("share_count", "0"));
        ParseJsonToAchievement(PlayerPrefs.GetString("achievement", "{}"));
        CheckAchievement();
        Mountain.isOpen = PlayerPrefs.GetInt("Moutain_opened", 0) != 0;
        MountainCtr.lastButton = PlayerPrefs.GetInt("lastbutton", 0);
        MountainCtr.achivementAddAtk = PlayerPrefs.GetFloat("achieveAddAtk", 0);
        MountainCtr.achivementAddBaoji = PlayerPrefs.GetFloat("achivementAddBaoji", 0);
        MountainCtr.achivementclickTimes = PlayerPrefs.GetInt("achivementclickTimes", 0);
        MountainCtr.achivementbaojiTimes = PlayerPrefs.GetInt("achivementbaojiTimes", 0);
        MountainCtr.achivementCost = PlayerPrefs.GetFloat("achivementCost", 0);
        MountainCtr.baoji = PlayerPrefs.GetFloat("mountainBaoji", 0.05f);
        baijiSpeedAdd = long.Parse(PlayerPrefs.GetString("baijiSpeedAdd", "0"));
        chengjiuSpeedAdd = PlayerPrefs.GetFloat("chengjiuSpeedAdd", 0);
        baijiSpeedAdd2 = PlayerPrefs.GetFloat("baijiSpeedAdd2", 0);
        OverTen = PlayerPrefs.GetInt("CurrentSpeedOverTen", 0) != 0;
        Over5000 = PlayerPrefs.GetInt("SonOver5000", 0) != 0;
    }
    #endregion
    #region 协程
    /// <summary>
    /// Waits 2 seconds, then shows the localized first-gift message.
    /// </summary>
    IEnumerator ShowFirstGift()
    {
        yield return new WaitForSeconds(2.0f);
        MessageBox.Show(string.Empty, string.Empty, string.Format("{0}", TxtReader.LocalString("factory_ShowFirstGift")), string.Empty, TxtReader.LocalString("factory_ShowFirstGift2"));
    }
    /// <summary>
    /// While the game screen is active, spawns one person every 1/CurrSpeed seconds; otherwise it
    /// waits a frame. The interval has a floor of 0.2 s, raised to 0.8 s on low-end devices.
    /// Example: speed 2 gives 0.5 s, kept as is normally but raised to 0.8 s when
    /// FrameControl.IsLow is set. Each pass reads CurrSpeed, which also banks production when the
    /// rate changes.
    /// </summary>
    IEnumerator Product()
    {
        while (true)
        {
            if (CurrSpeed == 0 || !game.gameObject.activeInHierarchy)
            {
                yield return null;
            }
            else
            {
                float interval = (float)(1 / CurrSpeed);
                if (interval < 0.2f)
                {
                    interval = 0.2f;
                }
                if (FrameControl.IsLow && interval < 0.8f)
                {
                    interval = 0.8f;
                }
                yield return new WaitForSeconds(interval);
                game.New();
            }
        }
    }
    /// <summary>
    /// Every 0.5 s, compares the active count with the smaller of MaxVisual and Total and calls
    /// GameUI.Delete once per person over. Example: 25 out, MaxVisual 20 and Total 100 give five
    /// calls.
    /// </summary>
    IEnumerator AutoDelete()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (PersonPool.Count > (int)Mathf.Min(MaxVisual, Total))
            {
                int excess = PersonPool.Count - (int)Mathf.Min(MaxVisual, Total);
                while (excess > 0)
                {
                    GameUI.instance.Delete();
                    --excess;
                }
            }
        }
    }
    #endregion
    #region 加成

    /// <summary>
    /// Largest globalAdd among owned items of type 增加整体产量, never below 1; these bonuses do not
    /// stack.
    /// </summary>
    public static double GlobalAdd
    {
        get
        {
            double add = 1;
            foreach (Item item in Factory.items.Values)
            {
                if (item.type != Item.TYPE.增加整体产量 || item.count == 0) continue;
                if (add < item.globalAdd)
                {
                    add = item.globalAdd;
                }
            }
            return add;
        }
    }

    /// <summary>
    /// Per-tap amount: the largest click of owned 增加整体产量 items, at least 1. GameUI.Redraw picks the
    /// house sprite from this value.
    /// </summary>
    public static long ManualSpeed
    {
        get
        {
            long add = 1;
            foreach (Item item in Factory.items.Values)
            {
                if (item.type != Item.TYPE.增加整体产量 || item.count == 0) continue;
                if (add < item.click)
                {
                    add = (long)item.click;
                }
            }
            return add;
        }
    }

    public static Dictionary<int, int> levelAdds = new Dictionary<int, int>();

    /// <summary>
    /// For each level from 1 to 11, takes the largest add among owned 增加部分产量 items of that level,
    /// defaulting to 1. Example: owned level-3 items with add 5 and 20 give levelAdds[3] = 20.
    /// </summary>
    public static void InitLevelAdd()
    {
        for (int i = 1; i <= 11; ++i)
        {
            levelAdds[i] = 1;
            foreach (Item item in items.Values)
            {
                if (item.type == Item.TYPE.增加部分产量 && item.count > 0 && item.level == i && item.add > levelAdds[i])
                {
                    levelAdds[i] = item.add;
                }
            }
        }
    }

    #endregion

    public delegate void OnAttributeChange(AttributeType attr);
    public static event OnAttributeChange attributeChangeListener; 
    /// <summary>
    /// Raises attributeChangeListener only when something has subscribed.
    /// </summary>
    public static void NotifyAttributeChange(AttributeType type)
    {
        if (attributeChangeListener != null)
        {
            attributeChangeListener(type);
        }
    }

    #region codes
    /// <summary>
    /// Redeems a code once, using the code string itself as the PlayerPrefs key that marks it used.
    /// A second call with the same code returns false and adds nothing. On success it adds num coin
    /// and saves at once.
    /// </summary>
    public static bool ActivateAddCoin(string code, int num)
    {
        if (PlayerPrefs.GetInt(code, 0) != 0)
        {
            return false;
        }
        PlayerPrefs.SetInt(code, 1);
        Coin += (ulong)(num);
        Save();
        return true;
    }
    #endregion
    #region 限制
    /// <summary>
    /// Levels up to 4 and above 8 return false. Levels 5 to 8 stay limited until bit 0 of the mask
    /// is set.
    /// </summary>
    public static bool IsLevelLimit(int level)
    {
        //暂未取消
        if (level <= 4)
        {
            return false;
        }
        if (level <= 8)
        {
            return IsLimit(0);
        }
        return false;
    }
    /// <summary>
    /// True while bit idx is clear. Example: mask 0b101 makes IsLimit(1) true and IsLimit(0) false.
    /// </summary>
    public static bool IsLimit(int idx)
    {
        return ((_LevelLimitMask >> idx) & 1) == 0;
    }
    public static void ActivityLimit(int idx)
    {
        // The index is masked to 0–31 so the shift stays within an int.
        _LevelLimitMask |= 1 << (idx & 0x1F);
    }
    #endregion

    //**********************************
    public delegate void OnAchievementReach(AchievementInfo ach);
    /// <summary>
    /// Raised by CheckAchievement each time an achievement becomes reached.
    /// </summary>
    public static event OnAchievementReach achievementListener;				

    /// <summary>
    /// Writes achievement as a JSON object with string id keys, e.g. {"3":1};
    /// ParseJsonToAchievement reads this form back.
    /// </summary>
    public static string ParseAchievementToJosn()
    {
        JsonData jObject = new JsonData();
        jObject.SetJsonType(JsonType.Object);
        IDictionary jObjData = (IDictionary)jObject;
        foreach (int id in achievement.Keys)
        {
            JsonData status = new JsonData(achievement[id]);
            jObjData.Add(id.ToString(), status);
        }
        return jObject.ToJson();
    }

    /// <summary>
    /// Replaces achievement with the pairs in json, parsing each key and value back to int; a
    /// non-integer key or value throws.
    /// </summary>
    public static void ParseJsonToAchievement(string json)
    {
        achievement.Clear();
        JsonReader reader = new JsonReader(json);
        JsonData jResult = JsonMapper.ToObject(reader);
        IDictionary jObjData = (IDictionary)jResult;
        foreach (object key in jObjData.Keys)
        {
            achievement.Add(int.Parse(key.ToString()), int.Parse(jObjData[key].ToString()));
        }
    }

    public static int GetAchievementStatus(int idx)
    {
        if (achievement.ContainsKey(idx))
        {
            return achievement[idx];
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Counts statuses above zero, stores the count in achieveCount and returns it.
    /// </summary>
    public static int GetAchievementBounsCount()
    {
        achieveCount = 0;
        foreach (int id in achievement.Keys)
        {
            if (achievement[id] > 0)
            {
                ++achieveCount;
            }
        }
        return achieveCount;
    }
    //是否物品全部存在，用于100-child
    public static bool IsLevelItemAllExist(int level)
    {
        // True when no item of the level has count 0; a level with no items also gives true.
        foreach (Item item in items.Values)
        {
            if (item.level == level && item.count == 0)
            {
                return false;
            }
        }
        return true;
    }
    //是否有物品是+100的，用于100-chi
    public static bool IsLevelItem100Exist(int level)
    {
        // True as soon as one item of the level with add 100 has a nonzero count.
        foreach (Item item in items.Values)
        {
            if (item.level == level && item.add == 100 && item.count != 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tests every achievement in Achievement.allAch against the counter for its type. A reached
    /// one is marked 1, and achievementListener fires only when it was absent or negative, so one
    /// already at 1 is not reported again. Returns at once while allAch is null. MoveMoutain and
    /// Excavate index mountains and mountSkills directly, so those keys must exist. Product reads
    /// CurrSpeed, which can bank production and show unlock prompts.
    /// </summary>
    public static void CheckAchievement()
    {
        if (Achievement.allAch == null)
        {
            return;
        }
        foreach (List<AchievementInfo> list in Achievement.allAch.Values)
        {
            foreach (AchievementInfo ach in list)
            {
                bool reached = false;
                switch (ach.type)
                {
                    case AchievementType.Product:
                        if (MountainCtr.speedUpCount <= 0) reached = CurrSpeed >= ach.value;
                        break;
                    case AchievementType.Son:
                        reached = HistoryCount >= ach.value;
                        break;
                    case AchievementType.HitCount:
                        reached = Stat.clickTimes >= ach.value;
                        break;
                    case AchievementType.Building:
                        reached = IsOpen((int)ach.value);
                        break;
                    case AchievementType.Item:
                        reached = IsLevelItem100Exist((int)ach.value);
                        break;
                    case AchievementType.Kill:
                        reached = Stat.GetFuckCount() >= ach.value;
                        break;
                    case AchievementType.MoveMoutain:
                        reached = mountains[(int)ach.value].passed;
                        break;
                    case AchievementType.OneFinger:
                        reached = MountainCtr.achivementclickTimes >= ach.value;
                        break;
                    case AchievementType.Lucky:
                        reached = MountainCtr.achivementbaojiTimes >= ach.value;
                        break;
                    case AchievementType.SpeedSKing:
                        reached = GameUI.instance.clickHouseTimes >= ach.value;
                        break;
                    case AchievementType.Excavate:
                        reached = mountSkills[1001].level >= ach.value;
                        break;
                    default: break;
                }
                if (reached)
                {
                    if (!achievement.ContainsKey(ach.id))
                    {
                        achievement.Add(ach.id, 1);
                        if (achievementListener != null)
                        {
                            achievementListener(ach);
                        }
                    }else if (achievement[ach.id] < 0)
                    {
                        achievement[ach.id] = 1;
                        if (achievementListener != null)
                        {
                            achievementListener(ach);
                        }
                    }
                }
            }
        }
    }
    //**********************************
}
