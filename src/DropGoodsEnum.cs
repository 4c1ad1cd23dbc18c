/**
 * 掉落物品类型枚举
 * 
     	装备:,
		血瓶:
		魔力:
		金卷:
 * 
 * */
public enum DropGoodsEnum
{
    /// <summary>
    /// Default value 0 is Equip, so an unset field means equipment.
    /// </summary>
    Equip = 0,
    HP = 1,
    MP = 2,
    Ticket = 3
};
