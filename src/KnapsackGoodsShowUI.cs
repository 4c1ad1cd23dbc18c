/*
 * Fills a knapsack slot from the Equip component on the same object: the icon takes the item's
 * sprite name and the Back sprite is tinted by the item's quality. ShowProperty passes that item
 * to the property panel that Start finds by name, so ShowProperty depends on Start having run
 * first.
 */
using UnityEngine;

public class KnapsackGoodsShowUI : MonoBehaviour {

    public UISprite Icon;
    public UISprite FixOut;
    public UISprite Back;

    Equip myEquip;

    EquipPropertyPanelUI myPropertyPanelUI;

	// Use this for initialization
	void Start () {
        // Slots without an Equip keep their default sprites and never look up the property panel.
        if (this.GetComponent<Equip>() == null) {
            return;
        }
        myEquip = this.GetComponent<Equip>();
        myPropertyPanelUI = GameObject.Find("Equip_Property_Panel").GetComponent<EquipPropertyPanelUI>();
        Icon.spriteName = myEquip.EquipSpriteIconName;
        Color nowColor = Color.white;
        // Any quality outside these five cases keeps the white default set just above.
        switch (myEquip.EquipQuality) { 
            case EquipQualityEnum.White:
                nowColor = new Color(1, 1, 1);
                break;
            case EquipQualityEnum.Blue:
                nowColor = new Color(0.19f, 0.39f, 1f);
                break;
            case EquipQualityEnum.PurPle:
                nowColor = new Color(0.58f, 0.24f, 1f);
                break;
            case EquipQualityEnum.Orange:
                nowColor = new Color(1f, 0.62f, 0f);
                break;
            case EquipQualityEnum.Red:
                nowColor = new Color(1, 0, 0);
                break;
        }
        Back.color = nowColor;
	}

    /// <summary>
    /// 显示属性面板
    /// </summary>
    public void ShowProperty() {
        myPropertyPanelUI.ShowEquipPropertyPanel(myEquip);
    }
}
