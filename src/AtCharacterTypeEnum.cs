/**
 * 角色类型枚举
 * */
public enum AtCharacterTypeEnum
{
    /// <summary>
    /// Explicit values pin each member's integer even if members get reordered.
    /// </summary>
    MJK_Man = 0,
    MJK_Woman = 1,
    SJS_Man = 2,
    SJS_Woman = 3
};
