/*
 * Stocks the shop. For each equip type it clones the Shop_x prefab two to four times, attaches an
 * Equip with a random level and quality, and parents the clone under that type's grid. UpdateShop
 * runs at Start and can be called again. It reads the player's level from the shared character
 * object and sets myLevel, which CreateShopEquipItem depends on.
 */
using UnityEngine;
using System;

public class ShopGoodsCreate : MonoBehaviour {

    public GameObject Shop_x;
    
    public GameObject WeaponGrid;
    public GameObject JacketGrid;
    public GameObject PantsGrid;
    public GameObject ShoesGrid;
    public GameObject WristbandGrid;
    public GameObject NecklaceGrid;

    int myLevel;   //玩家当前等级

	// Use this for initialization
	void Start () {
        UpdateShop();
	}

    /// <summary>
    /// 更新商店的装备信息，
    /// 首先，判断玩家的等级
    /// </summary>
    public void UpdateShop() {
        myLevel = GameObject.Find("_InitCharacter").GetComponent<CharacterProperty>().C_property.Level;
        // Levels of 5 and up round down to a multiple of 5 (e.g. 17 becomes 15); lower levels
        // become 1, which marks the starting stock.
        if (myLevel >= 5) {
            myLevel = (myLevel - myLevel % 5);
        } else {
            myLevel = 1;
        }
        if (myLevel < 5 && myLevel != 1) {   //等级不符合
            return;
        } 
        // Relies on EquipTypeEnum values running from 0 to count-1.
        for (int i = 0; i < System.Enum.GetValues(typeof(EquipTypeEnum)).Length; i++) {
            CreateShopEquip((EquipTypeEnum)i);
        }
    }

    /// <summary>
    /// 进入商店，创建当前物品数量
    /// </summary>
    /// <param name="myType"></param>
    void CreateShopEquip(EquipTypeEnum myType) {
        // Integer Range excludes the max, so each type gets 2 to 4 items.
        int ItemSize = UnityEngine.Random.Range(2, 5);
        for (int i = 0; i < ItemSize; i++) {
            CreateShopEquipItem(myType);
        }
    }

    /// <summary>
    /// 创建商店物品
    /// </summary>
    /// <param name="myType"></param>
    public void CreateShopEquipItem(EquipTypeEnum myType) {
        GameObject tempGrid = EquipparentGrid(myType);      //获取正确的父节点
        GameObject tempShopEquip = (GameObject)UnityEngine.Object.Instantiate(Shop_x, Vector3.zero, Quaternion.identity);
        tempShopEquip.AddComponent<Equip>();
        // 1..99; a roll of 1..40 (40 of 99) gives an item 5 levels above myLevel, starting stock
        // is always level 5, and every level is capped at 80.
        int myRandom = UnityEngine.Random.Range(1, 100);
        int tempEquipLevel;
        if (myLevel != 1) {
            tempEquipLevel = myRandom > 0 && myRandom <= 40 ? myLevel + 5 : myLevel;
        } else {
            tempEquipLevel = 5;
        }
        if (tempEquipLevel > 80) {
            tempEquipLevel = 80;
        }
        tempShopEquip.GetComponent<Equip>().InitEquip(myType, tempEquipLevel, RandowmEquipQuality());
        // Parented after InitEquip, then reset to the grid's origin and scale; Reposition lays out
        // the new child.
        tempShopEquip.transform.parent = tempGrid.transform;
        tempShopEquip.transform.localPosition = Vector3.zero;
        tempShopEquip.transform.localScale = tempGrid.transform.localScale;
        tempGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// 获取生成的父节点
    /// </summary>
    /// <param name="myType"></param>
    /// <returns></returns>
    GameObject EquipparentGrid(EquipTypeEnum myType) {
        // Any type not listed returns null.
        switch (myType) {
            case EquipTypeEnum.Weapon:
                return WeaponGrid;
            case EquipTypeEnum.Jacket:
                return JacketGrid;
            case EquipTypeEnum.Pants:
                return PantsGrid;
            case EquipTypeEnum.Shoes:
                return ShoesGrid;
            case EquipTypeEnum.Wristband:
                return WristbandGrid;
            case EquipTypeEnum.Necklace:
                return NecklaceGrid;
        }
        return null;
    }

    /// <summary>
    /// 随机选择装备品质，根据概率设置为5，4，1
    /// </summary>
    /// <returns></returns>
    EquipQualityEnum RandowmEquipQuality() {
        // 1..10 gives 5 white, 4 blue and 1 purple.
        int tempRandom = UnityEngine.Random.Range(1, 11);
        if (tempRandom >= 1 && tempRandom <= 5) {
            return EquipQualityEnum.White;
        } else if (tempRandom >= 6 && tempRandom <= 9){
            return EquipQualityEnum.Blue;
        } else {
            return EquipQualityEnum.PurPle;
        }
    }
}
