/// <summary>
/// Names six kinds of equipment, numbered 0 to 5 in declaration order.
/// </summary>
public enum EquipTypeEnum
{
    Weapon,
    Jacket,
    Pants,
    Shoes,
    Wristband,
    Necklace
}
