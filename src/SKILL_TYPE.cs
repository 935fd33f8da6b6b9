/// <summary>
/// 卡片种类
/// </summary>
public enum SKILL_TYPE
{
    /// <summary>
    /// Explicit values fix each card's number.
    /// </summary>
    神之左手 = 0,
    挖掘精修 = 1,
    幸运之吻 = 2,
    金伙金伙 = 3,
    智商压制 = 4,
    绝对零度 = 5
}
