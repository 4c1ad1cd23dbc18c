/// <summary>
/// Stats are numbered by position from BJ at 0 to MPHFSD at 8, so order matters.
/// </summary>
public enum SecondPropertyEnum
{
    /// <summary>
    /// 暴击
    /// </summary>
    BJ,
    /// <summary>
    /// HB and MZ carry no summary, and their ordinals 1 and 2 fix the values of every later stat.
    /// </summary>
    HB,
    MZ,
    /// <summary>
    /// 攻击力
    /// </summary>
    GJL,
    /// <summary>
    /// 防御力
    /// </summary>
    FYL,
    /// <summary>
    /// 物攻速度
    /// </summary>
    PTGJSD,
    /// <summary>
    /// 移动速度
    /// </summary>
    YDSD,
    /// <summary>
    /// HP回复速度
    /// </summary>
    HPHFSD,
    /// <summary>
    /// MP回复速度
    /// </summary>
    MPHFSD
}
