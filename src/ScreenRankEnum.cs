/// <summary>
/// Tiers run Common through SenYu with implicit values 0 to 3 in declaration order.
/// </summary>
public enum ScreenRankEnum
{
    /// <summary>
    /// 普通
    /// </summary>
    Common,
    /// <summary>
    /// 酷劲
    /// </summary>
    KuJing,
    /// <summary>
    /// 天疆
    /// </summary>
    TianJiang,
    /// <summary>
    /// 圣域
    /// </summary>
    SenYu
}
