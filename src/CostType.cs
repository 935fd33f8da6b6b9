/// <summary>
/// 材料类型
/// </summary>
public enum CostType
{
    /// <summary>
    /// Values match Son and Coin in AttributeType.
    /// </summary>
    Son = 0,
    Coin = 1
}
