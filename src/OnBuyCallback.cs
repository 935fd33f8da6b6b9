/// <summary>
/// 购买回调
/// </summary>
public delegate void OnBuyCallback();
