/*
 * Shows a shop slot's Equip (icon, level, price, and name tinted by quality) and opens the buy
 * window for it on click. Start needs an Equip on the same object and an object named Buy_Window
 * in the scene.
 */
using UnityEngine;

public class ShopGoodsShowUI : MonoBehaviour {
    public UISprite Icon;
    public UILabel Lv;
    public UILabel Gold;
    public UILabel Name;

    BuyWindowUI BuyWindow;

    Equip myEquip;

	// Use this for initialization
	void Start () {
        if (this.GetComponent<Equip>() != null) {
            myEquip = this.GetComponent<Equip>();
        }
        BuyWindow = GameObject.Find("Buy_Window").GetComponent<BuyWindowUI>();
        Icon.spriteName = myEquip.EquipSpriteIconName;
        Lv.text = "LV " + myEquip.EquipLevel.ToString();
        Gold.text = "金币： " + myEquip.BuyPrice.ToString();
        Name.text = myEquip.EquipName;
        // Other qualities leave the label's gradient as it was set.
        if (myEquip.EquipQuality == EquipQualityEnum.White) {
            Name.gradientBottom = new Color(1, 1, 1);
            Name.gradientTop = new Color(1, 1, 1);
        }
        if (myEquip.EquipQuality == EquipQualityEnum.Blue) {
            Name.gradientBottom = new Color(0.19f, 0.39f, 1f);
            Name.gradientTop = new Color(0.19f, 0.39f, 1f);
        }
        if (myEquip.EquipQuality == EquipQualityEnum.PurPle) {
            Name.gradientBottom = new Color(0.58f, 0.24f, 1f);
            Name.gradientTop = new Color(0.58f, 0.24f, 1f);
        }
	}

    public void BuyEquipGoods() {
        // Passes the price, the name and the Equip itself, all taken from the state Start loaded.
        BuyWindow.BuyEquipWindow(myEquip.BuyPrice, myEquip.EquipName, myEquip);
    }
}
