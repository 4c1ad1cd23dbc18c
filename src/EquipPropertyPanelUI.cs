/*
 * Shows a detail panel for one knapsack equipment item and carries out equip, unequip and sell
 * from it. The panel is hidden by moving it to x = 10000, not by deactivating it.
 * ShowEquipPropertyPanel brings it back beside the chosen item and keeps that item in AtEquip for
 * the button handlers. FitOutIsPutEquip works through EquipFitOutUI and then redraws
 * CharacterPanelUI. SaleEquip pays out gold, drops the item from CharacterKnapsack and destroys
 * its UI object.
 */
using UnityEngine;

//装备属性面板
public class EquipPropertyPanelUI : MonoBehaviour {
	public CharacterPanelUI myC_PanelUI;
	public WarningWindowUI WarningWindow;
	public UISprite Back;
	public BoxCollider HideBack;
	public UILabel EquipName;
	public UILabel EquipType;
	public UILabel NeedLevel;
	public UISprite Icon;
	public UISprite IconBack;
	public UILabel SellPriceUI;
	public UILabel FixedPropertyTitle;
	public UILabel FixedPropertyValue;
	public UILabel SecondPropertyTitle;
	public UILabel SecondPropertyValue;
	public UILabel Explain;
	public GameObject SellGa;
	public UILabel FitOutLabel;//穿戴标签显示
	public Transform myUIRoot;
	public AudioClip EquipPutAudio;
	public AudioClip EquipOutAudio;

	private Equip AtEquip;
	private EquipFitOutUI myFitOutUI;
	private CharacterProperty myProperty;
	private CharacterKnapsack myKnapsack;

	private void Start(){
		myFitOutUI = GameObject.Find("ControlScript").GetComponent<EquipFitOutUI>();
		myProperty = GameObject.Find("_InitCharacter").GetComponent<CharacterProperty>();
		myKnapsack = GameObject.Find("_InitCharacter").GetComponent<CharacterKnapsack>();
		// The panel starts off-screen; every hide path uses this same x = 10000 position.
		this.gameObject.transform.localPosition = new Vector3(10000, 0, 0);
	}
	
	//显示装备属性界面
	public void ShowEquipPropertyPanel(Equip myEquip){
		// SubValue adds up how much to shrink the 500-high background for sections that are hidden
		// or short.
		int SubValue = 0;
		AtEquip = myEquip;
		// Parenting the panel to the item and setting local x = 170 places it beside that item.
		// Reparenting to myUIRoot at the end keeps the same world position, because the
		// transform.parent setter preserves world placement.
		this.gameObject.transform.parent = myEquip.transform;
		this.gameObject.transform.localPosition = new Vector3(170, 0, 0);
		
		Color EquipNameColor = Color.white;
		switch(myEquip.EquipQuality){
		case EquipQualityEnum.White: EquipNameColor = new Color(1, 1, 1); break;
		case EquipQualityEnum.Blue: EquipNameColor = new Color(0.19f, 0.39f, 1); break;
		case EquipQualityEnum.PurPle: EquipNameColor = new Color(0.58f, 0.24f, 1); break;
		case EquipQualityEnum.Orange: EquipNameColor = new Color(1, 0.62f, 0); break;
		case EquipQualityEnum.Red: EquipNameColor = new Color(1, 0, 0); break;
		}

		this.gameObject.transform.localPosition = new Vector3(170, 0, 0);
		EquipName.text = myEquip.EquipName;
		EquipName.color = EquipNameColor;

		string EquipTypeStr = string.Empty;
		switch(myEquip.EquipType){
		case EquipTypeEnum.Weapon: EquipTypeStr = "武器"; break;
		case EquipTypeEnum.Jacket: EquipTypeStr = "上装"; break;
		case EquipTypeEnum.Pants: EquipTypeStr = "下装"; break;
		case EquipTypeEnum.Shoes: EquipTypeStr = "鞋子"; break;
		case EquipTypeEnum.Wristband: EquipTypeStr = "护腕"; break;
		case EquipTypeEnum.Necklace: EquipTypeStr = "项链"; break;
		}

		EquipType.text = "装备类型：" + EquipTypeStr;
		NeedLevel.text = "需求等级：" + myEquip.EquipLevel;

		Icon.spriteName = myEquip.EquipSpriteIconName;
		IconBack.color = EquipNameColor;

		SellPriceUI.text = "出售价格：" + myEquip.SellPrice.ToString();

		FixedPropertyTitle.color = EquipNameColor;
		FixedPropertyValue.text = string.Empty;
		FixedPropertyValue.color = EquipNameColor;
		// Fractional properties are shown times 100 with two decimals and a percent sign, so 0.05
		// shows as "5.00%"; other values show as whole numbers. Lines are joined by newlines, with
		// none after the last line.
		for(int i = 0 ;i < myEquip.EquipFixedPropertyName.Length ; i ++){
			FixedPropertyValue.text += myEquip.ConvertPropertyName(myEquip.EquipFixedPropertyName[i]) + "：";
			float PropertyValue = myEquip.EquipFixedPropertyValue[i];
			bool isFloat = myEquip.PropertyIsFloat(myEquip.EquipFixedPropertyName[i]);
			PropertyValue *= isFloat ? 100 : 1;
			FixedPropertyValue.text += PropertyValue.ToString(isFloat ? "f2" : "f0");
			if(isFloat)FixedPropertyValue.text += "%";
			if(i != myEquip.EquipFixedPropertyName.Length - 1)FixedPropertyValue.text += '\n';
		}

		// Only qualities above Blue list secondary properties. For White and Blue the section is
		// hidden and 150 is taken off the height.
		if(myEquip.EquipQuality != EquipQualityEnum.White && myEquip.EquipQuality != EquipQualityEnum.Blue){
			SecondPropertyTitle.gameObject.SetActive(true);
			SecondPropertyTitle.color = EquipNameColor;
			SecondPropertyValue.text = string.Empty;
			SecondPropertyValue.color = EquipNameColor;
			int i = 0;
			for(i = 0 ;i < myEquip.EquipSecondPropertyName.Length ; i ++){
				SecondPropertyValue.text += myEquip.ConvertPropertyName(myEquip.EquipSecondPropertyName[i]) + "：";
				float PropertyValue = myEquip.EquipSecondPropertyValue[i];
				bool isFloat = myEquip.PropertyIsFloat(myEquip.EquipSecondPropertyName[i]);
				PropertyValue *= isFloat ? 100 : 1;
				SecondPropertyValue.text += PropertyValue.ToString(isFloat ? "f2" : "f0");
				if(isFloat)SecondPropertyValue.text += "%";
				if(i != myEquip.EquipSecondPropertyName.Length - 1)SecondPropertyValue.text += '\n';
			}

			// Pads the list to five lines and removes 24 per missing line. With three properties
			// the loop starts at i = 3 and runs twice, so SubValue grows by 48.
			while(i++ < 5){
				SecondPropertyValue.text += '\n';
				SubValue += 24;
			}
		}else {
			SecondPropertyTitle.gameObject.SetActive(false);
			SubValue += 150;
		}

		Explain.text = myEquip.Explain;
		// Only weapons show the explanation text. Other types hide it and take 110 off, so a Blue
		// jacket ends at a height of 500 - 150 - 110 = 240.
		if(myEquip.EquipType != EquipTypeEnum.Weapon){
			Explain.gameObject.SetActive(false);
			SubValue += 110;
		}else{
			Explain.gameObject.SetActive(true);
		}

		// Fitted items cannot be sold, so the sell button is hidden while IsFitOut is true. The
		// action label switches between unequip and equip.
		SellGa.gameObject.SetActive(myEquip.IsFitOut ? false : true);
		FitOutLabel.text = myEquip.IsFitOut ? "卸下" : "装备";
		Back.SetDimensions(280, 500 - SubValue);
		this.gameObject.transform.parent = myUIRoot;
		// The hide collider is resized to match the resized background.
		HideBack.size = new Vector3(Back.localSize.x,Back.localSize.y,0);
	}

	//是否穿戴装备,穿戴的话话并且隐藏装备属性界面
	public void FitOutIsPutEquip(){
		// The knapsack record is cleared first and set back to true only after a successful equip.
		// As a result, both the unequip path and a failed level check leave it unfitted.
		myKnapsack.GetEquipItem(AtEquip.EquipType, AtEquip.EquipID).IsFitOut = false;
		if(!AtEquip.IsFitOut){
			// An item whose required level is above the character's level is refused with a
			// warning. The panel is then hidden and nothing else changes.
			if(AtEquip.EquipLevel > myProperty.C_property.Level){
				WarningWindow.ShowWindow("提示", "人物等级不足");
				this.gameObject.transform.localPosition = new Vector3(10000, 0, 0);
				return;
			}
			if(SaveManager.getInstance().audioEnabled) Camera.main.audio.PlayOneShot(EquipPutAudio);
			myFitOutUI.EquipFitOut(AtEquip);
			myKnapsack.GetEquipItem(AtEquip.EquipType, AtEquip.EquipID).IsFitOut = true;
		}else{			
			if(SaveManager.getInstance().audioEnabled) Camera.main.audio.PlayOneShot(EquipOutAudio);
			myFitOutUI.EquipUnloadOut(AtEquip);
		}
		this.gameObject.transform.localPosition = new Vector3(10000, 0, 0);
		myC_PanelUI.UpdatePropertyUI();
	}
	
	public void SaleEquip(){
		// The gold broadcast happens first. The item is then removed from the knapsack and its UI
		// object is destroyed.
		Messenger.Broadcast<int>("AddGold", AtEquip.SellPrice);//出售后通知人物金币变化
		myKnapsack.DelEquip(AtEquip.EquipType, AtEquip.EquipID);
		Destroy(AtEquip.gameObject);
		HideEquipPropertyPanel();
	}

	//隐藏装备属性界面
	public void HideEquipPropertyPanel(){
		this.gameObject.transform.localPosition = new Vector3(10000, 0, 0);
	}
}
