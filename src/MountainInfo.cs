/*
 * Holds one mountain level's configured values and its progress. The progress is saved to
 * PlayerPrefs under keys made of "mountain_" plus the level, and neighbouring levels are found in
 * Factory.mountains, which is keyed by level. Save and Restore depend on level staying the same,
 * since every key is built from it.
 */
using UnityEngine;

public class MountainInfo : MonoBehaviour {

    public int level;
    public string name;
    public string show;
    public int coinReward;
    public int speedReward;
    public string sound;
    public string clickSound;
    public bool isKiller;
    public float maxHP;
    public bool isKiller_KO { get; set; }
    /// <summary>
    /// Below level 10 the limit is 30. From level 10 to 59 it grows by 15 for each full ten levels
    /// above the first: level 25 gives 30 + 1 * 15 = 45, and level 59 gives 90. From level 60 on it
    /// is 120.
    /// </summary>
    public int timeLimit
    {
        get
        {
            if (level < 10)
                return 30;
            if (level < 60)
            {
                int addition = level/10 - 1;
                return 30 + addition * 15;
            }
            return 120;
        }
    }
    public bool passed { get; set; }
    public long currAttackHP { get; set; }
    public long currHP { get; set; }
    public long currCost { get; set; }
    public int timeCost { get; set; }
    public bool isNew { get; set; }
    public bool isGetReward { get; set; }

    public void Save()
    {
        string key = "mountain_" + level;
        PlayerPrefs.SetInt(key + "_passed", passed ? 1 : 0);
        PlayerPrefs.SetString(key + "_curr_att_hp", currAttackHP.ToString());
        PlayerPrefs.SetString(key + "_curr_cost", currCost.ToString());
        PlayerPrefs.SetString(key + "_best_cost", timeCost.ToString());
        // isNew is stored inverted and Restore reads it back inverted, so a level with no saved
        // key (default 0) restores as new.
        PlayerPrefs.SetInt(key + "_mountainIsNew", isNew ? 0 : 1);
        PlayerPrefs.SetInt(key + "_mountainIsGetReward", isGetReward ? 1 : 0);
        PlayerPrefs.SetInt(key + "_KillerIsKO", isKiller_KO ? 1 : 0);
    }

    public void Restore()
    {
        string key = "mountain_" + level;
        passed = PlayerPrefs.GetInt(key + "_passed", 0) == 0 ? false : true;
        isKiller_KO = PlayerPrefs.GetInt(key + "_KillerIsKO", 0) == 0 ? false : true;
        // A killer level that has not been knocked out starts each load with zero attacked HP
        // instead of its saved value.
        if (isKiller && !isKiller_KO) 
            currAttackHP = 0;
        else
            currAttackHP = System.Int64.Parse(PlayerPrefs.GetString(key + "_curr_att_hp", "0"));
        currCost = System.Int64.Parse(PlayerPrefs.GetString(key + "_curr_cost", "0"));
        // Reads -1 when no time was saved.
        timeCost = System.Int32.Parse(PlayerPrefs.GetString(key + "_best_cost", "-1"));
        isNew = PlayerPrefs.GetInt(key + "_mountainIsNew", 0) == 1 ? false : true;
        isGetReward = PlayerPrefs.GetInt(key + "_mountainIsGetReward", 0) == 0 ? false : true;
    }

    public MountainInfo GetPre()
    {
        if (Factory.mountains.ContainsKey(level - 1))
            return Factory.mountains[level - 1];
        return null;
    }

    public MountainInfo GetNext()
    {
        if (Factory.mountains.ContainsKey(level + 1))
            return Factory.mountains[level + 1];
        return null;
    }
}
