/// <summary>
/// 成就类型,对应达成条件
/// </summary>
public enum AchievementType
{
    Product = 0,
    Son = 1,
    HitCount = 2,
    Building = 3,
    Item = 4,
    Kill = 5,
    MoveMoutain = 6,
    OneFinger = 7,
    Lucky = 8,
    SpeedSKing = 9,
    Excavate = 10,
    /// <summary>
    /// None is 11, after every other value, so default(AchievementType) is Product, not None.
    /// </summary>
    None = 11
}
