/**
 * 攻击大小 
 * Big:大招攻击
 * Small:小招攻击
 * 
 * */
public enum BigOrSmallEnum
{
    /// <summary>
    /// Big is 0, so a default-initialized field reads as Big.
    /// </summary>
    Big = 0,
    Small = 1
};
