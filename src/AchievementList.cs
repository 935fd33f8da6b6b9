using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gathers the AchievementInfo components on this object by type, and holds the cell prefab that
/// AchievementTypeCtr fills its lists with.
/// </summary>
public class Achievement : MonoBehaviour
{
    public static Dictionary<AchievementType, List<AchievementInfo>> allAch;
    private static Achievement instance;
    public GameObject achievementPrefab;

    void Awake()
    {
        instance = this;
        allAch = new Dictionary<AchievementType, List<AchievementInfo>>();
        foreach (AchievementInfo info in GetComponents<AchievementInfo>())
        {
            if (!allAch.ContainsKey(info.type))
                allAch.Add(info.type, new List<AchievementInfo>());
            allAch[info.type].Add(info);
        }
    }

    public static GameObject GetAchievementPrefab()
    {
        return instance.achievementPrefab;
    }
}
