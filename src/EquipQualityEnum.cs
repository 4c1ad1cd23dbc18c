/**
 * 装备品质枚举:
 * White,Blue,PurPle,Orange,Red
 * */
public enum EquipQualityEnum
{
    /// <summary>
    /// Values ascend with quality, so integer comparison ranks White below Red.
    /// </summary>
    White = 0,
    Blue = 1,
    PurPle = 2,
    Orange = 3,
    Red = 4
}
