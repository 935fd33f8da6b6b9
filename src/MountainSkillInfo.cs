/*
 * Describes one mountain skill: its inspector settings, its saved level, its open and cooldown
 * state, and per-type formulas for manpower cost, coin price, cooldown length and effect value.
 * Every formula depends on skillType and the current level. Awake restores the saved state from
 * PlayerPrefs before registering the component in Factory.mountSkills under index, so any lookup
 * there sees restored values. MoutainSkillCtr reads timeCost and dateTimeCost from it to run the
 * cooldown.
 */
using UnityEngine;
using System;

public class MountainSkillInfo : MonoBehaviour
{
    public string skillName;
    public float baseManCost;
    public int index;
    public int maxLevel;
    public int costCondition;
    public SKILL_TYPE skillType;
    /// <summary>
    /// The coin price is the one for level + 1, so it is the cost of the next upgrade.
    /// </summary>
    public int coinCost { get { return GetCoinCost(level + 1); } }
    public int level { get; set; }
    public float timeCost { get { return GetTimeCost(skillType); } }
    public float manCost { get { return GetManCost(level); } }
    public float skillValue { get { return GetSkillValue(level); } }
    public bool isOpen { get; set; }
    public float duration { get { return 30f; } }
    /// <summary>
    /// Levels below costCondition are paid with CostType.Son; from costCondition on they are paid
    /// with coins.
    /// </summary>
    public CostType type
    {
        get
        {
            if (level < costCondition)
            {
                return CostType.Son;
            }
            else
            {
                return CostType.Coin;
            }
        }
    }
    public float currTimeCost { get; set; }
    /// <summary>
    /// The moment the current cooldown ends. MoutainSkillCtr sets it to now plus timeCost minutes
    /// when the skill is used, and to now when the cooldown is cleared.
    /// </summary>
    public DateTime dateTimeCost { get; set; }
    public bool onCost { get; set; }
    public bool onUse { get; set; }
    public bool onDouble { get; set; }

    void Awake()
    {
        Restore();
        // With a duplicate index the error is logged and the first registered component stays in
        // the dictionary; the duplicate still keeps its restored state.
        if (Factory.mountSkills.ContainsKey(index))
        {
            Debug.LogError(string.Format("{0}和{1}的index重复了", name, Factory.mountSkills[index].name));
            return;
        }
        Factory.mountSkills.Add(index, this);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void Save()
    {
        string key = "mSkill_" + index;
        PlayerPrefs.SetString(key + "_level", level.ToString());
        PlayerPrefs.SetInt(key + "_opened", isOpen ? 1 : 0);
        PlayerPrefs.SetInt(key + "_onCosted", onCost ? 1 : 0);
        // Stored in the invariant culture's DateTime format, and parsed back with it in Restore,
        // so a change of the device's locale between sessions still reads it.
        PlayerPrefs.SetString(key + "_dateTimeCosted", dateTimeCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public void Restore()
    {
        string key = "mSkill_" + index;
        level = System.Int32.Parse(PlayerPrefs.GetString(key + "_level", "0"));
        isOpen = PlayerPrefs.GetInt(key + "_opened", 0) == 0 ? false : true;
        onCost = PlayerPrefs.GetInt(key + "_onCosted", 0) == 0 ? false : true;
        // When nothing is saved the end time defaults to now, which leaves no cooldown remaining.
        dateTimeCost = DateTime.Parse(PlayerPrefs.GetString(key + "_dateTimeCosted", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture)), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 神之左手 挖掘加速 需要使用人力
    /// 根据Level获取所需的人力值，Level等级需要从1开始计算
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private float GetManCost(int level)
    {
        // For 神之左手, level 0 costs 10000, level 1 costs 500000, and level 2 costs baseManCost *
        // 10^2.
        switch (skillType)
        {
            case SKILL_TYPE.神之左手:
                if (level == 0)
                {
                    return 10000;
                }
                if (level == 1)
                {
                    return 500000;
                }
                return baseManCost * Mathf.Pow(10, level);
            case SKILL_TYPE.挖掘精修:
                if (level == 0)
                {
                    return 100000;
                }
                if (level == 1)
                {
                    return 1000000;
                }
                return baseManCost * Mathf.Pow(10, level);

            case SKILL_TYPE.金伙金伙:
                return baseManCost * Mathf.Pow(10, level);
            case SKILL_TYPE.绝对零度:
                // Here the exponent is level - 1, so level 1 costs exactly baseManCost and each
                // further level multiplies the cost by 5.
                return baseManCost * Mathf.Pow(5, level - 1);
            case SKILL_TYPE.幸运之吻:
                return baseManCost * Mathf.Pow(4, level);
            case SKILL_TYPE.智商压制:
                return baseManCost * Mathf.Pow(4, level - 1);

            default:
                return baseManCost;
        }
    }

    /// <summary>
    /// 根据等级获取技能金币消耗值
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private int GetCoinCost(int level)
    {
        // At exactly costCondition each type charges a fixed entry price; other levels follow a
        // linear formula. For example, 挖掘精修 at level 6 costs 100 * (6 - 2) = 400, unless 6 equals
        // costCondition.
        switch (skillType)
        {
            case SKILL_TYPE.神之左手:
            case SKILL_TYPE.金伙金伙:
                if (level == costCondition)
                {
                    return 200;
                }
                return 100 * (level - 3);

            case SKILL_TYPE.挖掘精修:
                if (level == costCondition)
                {
                    return 300;
                }
                return 100 * (level - 2);

            case SKILL_TYPE.幸运之吻:
                if (level == costCondition)
                {
                    return 50;
                }
                return 50 * (level - 4);

            case SKILL_TYPE.智商压制:
                if (level == costCondition)
                {
                    return 300;
                }
                return 100 * (level - 1);

            case SKILL_TYPE.绝对零度:
                if (level == costCondition)
                {
                    return 400;
                }
                return level * 100;

            default:
                return 100;
        }
    }

    /// <summary>
    /// 获取冷却时间
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private float GetTimeCost(SKILL_TYPE type)
    {
        // Returns minutes: MoutainSkillCtr passes this value to AddMinutes and compares the
        // countdown against it times 60 seconds. For 智商压制 and 绝对零度 the cooldown shrinks with
        // level, from 600 minutes at level 1 to 60 at level 10.
        switch (type)
        {
            case SKILL_TYPE.神之左手:
            case SKILL_TYPE.挖掘精修:
                return 10f;

            case SKILL_TYPE.幸运之吻:
                return 30f;

            case SKILL_TYPE.金伙金伙:
                return 60f;

            case SKILL_TYPE.智商压制:
            case SKILL_TYPE.绝对零度:
                return (11-level)*60f;

            default:
                return 1f;
        }
    }

    /// <summary>
    /// 技能效果
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public float GetSkillValue(int level)
    {
        // A skill at level 0 has no effect, whatever its type.
        if (level == 0)
        {
            return 0f;
        }
        switch (skillType)
        {
            case SKILL_TYPE.神之左手:
                // Level 1 gives 4 and each further level adds 3, so level 3 gives 10.
                return 4 + 3 * (level - 1);

            case SKILL_TYPE.挖掘精修:
                return level;

            case SKILL_TYPE.幸运之吻:
                // Up to level 10 this is the crit chance (0.5 at level 10). Above it the value is
                // a crit damage bonus, 0.3 per level from level 11, while MountainCtr.doubleAtk
                // keeps the chance at 0.5.
                if (level > 10)
                {
                    return (level - 10) * 0.3f;
                }
                else
                {
                    return 0.05f * level;
                }

            case SKILL_TYPE.金伙金伙:
                return 1.5f * level;

            case SKILL_TYPE.智商压制:
            case SKILL_TYPE.绝对零度:
                // The value falls as the level rises, from 10 at level 1 to 1 at level 10.
                return 11 - level;

            default:
                return 0f;
        }
    }
}
