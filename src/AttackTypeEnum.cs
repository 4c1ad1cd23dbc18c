/**
 * 攻击类型（远程攻击或近身攻击）
 **/
public enum AttackTypeEnum
{
    /// <summary>
    /// Explicit integers keep each attack type's stored value fixed.
    /// </summary>
    NearAttack = 0,
    FarAttack = 1
};
