/// <summary>
/// 属性类型
/// </summary>
public enum AttributeType
{
    /// <summary>
    /// Explicit values keep attribute numbers fixed.
    /// </summary>
    Money = 0,
    Coin = 1,
    Son = 2
}
