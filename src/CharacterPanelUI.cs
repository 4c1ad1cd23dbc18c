/*
 * Fills the character panel from the CharacterProperty component on the scene object named
 * "_InitCharacter". Start caches that component and draws the panel once. EquipPropertyPanelUI
 * calls UpdatePropertyUI again after each equip or unequip, so the labels follow the changed
 * stats. Base stats are printed as raw values. Secondary stats go through TransitionStr, which
 * shows some as percentages and the rest as whole numbers.
 */
using UnityEngine;

//人物面板属性
public class CharacterPanelUI : MonoBehaviour {
	public UISprite CharacterLogo;
	public UILabel CharacterTypeAndLevelLabel;
	public UILabel HPLabel;
	public UILabel MPLabel;
	public UILabel EXPLabel;
	public UIProgressBar ExpBar;
	public UILabel MightLabel;
	public UILabel WitLabel;
	public UILabel NimblenessLabel;
	public UILabel ConsituionLabel;
	public UILabel WillpowerLabel;
	public UILabel BJLabel;
	public UILabel HBLabel;
	public UILabel MZLabel;
	public UILabel GJLLabel;
	public UILabel FYLLabel;
	public UILabel PTGJSDLabel;
	public UILabel YDSDLabel;
	public UILabel HPHFSDLabel;
	public UILabel MPHFSDLabel;

	private CharacterProperty myProperty;

	private void Start(){
		// GameObject.Find runs only here, so "_InitCharacter" must exist when this panel starts;
		// later redraws reuse the cached reference.
		myProperty = GameObject.Find("_InitCharacter").GetComponent<CharacterProperty>();
		UpdatePropertyUI();
	}

	//根据角色的具体属性更新面板UI
	public void UpdatePropertyUI(){
		string CharacterType = string.Empty;
		// Male types use CharacterLogo1 and female types use CharacterLogo2. A type not listed
		// here leaves the type text empty and keeps the current logo sprite.
		switch(myProperty.CharacterType){
		case AtCharacterTypeEnum.MJK_Man: 
			CharacterType = "萌剑客 男"; 
			CharacterLogo.spriteName = "CharacterLogo1";
			break;
		case AtCharacterTypeEnum.MJK_Woman: 
			CharacterType = "萌剑客 女"; 
			CharacterLogo.spriteName = "CharacterLogo2";
			break;
		case AtCharacterTypeEnum.SJS_Man: 
			CharacterType = "神剑士 男"; 
			CharacterLogo.spriteName = "CharacterLogo1";
			break;
		case AtCharacterTypeEnum.SJS_Woman: 
			CharacterType = "神剑士 女"; 
			CharacterLogo.spriteName = "CharacterLogo2";
			break;
		}

		CharacterTypeAndLevelLabel.text = "LV" + myProperty.C_property.Level.ToString() + " " + CharacterType;
		HPLabel.text = myProperty.C_property.MaxHp + "/" + myProperty.C_property.MaxHp;
		MPLabel.text = myProperty.C_property.MaxMp + "/" + myProperty.C_property.MaxMp;
		EXPLabel.text = myProperty.C_property.CurExp + "/" + myProperty.C_property.MaxExp;
		// The bar fill is the share of the level's experience already earned, e.g. 30 of 120 gives
		// 0.25.
		ExpBar.value = (float)myProperty.C_property.CurExp/(float)myProperty.C_property.MaxExp;

		MightLabel.text = "力量：" + myProperty.C_property.GetBasePropertyValue(BasePropertyEnum.Might);
		WitLabel.text = "智力：" + myProperty.C_property.GetBasePropertyValue(BasePropertyEnum.Wit);
		NimblenessLabel.text = "敏捷：" + myProperty.C_property.GetBasePropertyValue(BasePropertyEnum.Nimbleness);
		ConsituionLabel.text = "体质：" + myProperty.C_property.GetBasePropertyValue(BasePropertyEnum.Consituion);
		WillpowerLabel.text = "精神：" + myProperty.C_property.GetBasePropertyValue(BasePropertyEnum.Willpower);

		// Each secondary stat passes its own enum name so that TransitionStr can pick percentage
		// or whole-number formatting.
		BJLabel.text = "暴击：" + TransitionStr(SecondPropertyEnum.BJ.ToString(), myProperty.C_property.GetSecondPropertyValue(SecondPropertyEnum.BJ));
		HBLabel.text = "回避：" + TransitionStr(SecondPropertyEnum.HB.ToString(), myProperty.C_property.GetSecondPropertyValue(SecondPropertyEnum.HB));
		MZLabel.text = "命中：" + TransitionStr(SecondPropertyEnum.MZ.ToString(), myProperty.C_property.GetSecondPropertyValue(SecondPropertyEnum.MZ));
		GJLLabel.text = "攻击力：" + TransitionStr(SecondPropertyEnum.GJL.ToString(), myProperty.C_property.GetSecondPropertyValue(SecondPropertyEnum.GJL));
		FYLLabel.text = "防御力：" + TransitionStr(SecondPropertyEnum.FYL.ToString(), myProperty.C_property.GetSecondPropertyValue(SecondPropertyEnum.FYL));
		PTGJSDLabel.text = "普通攻击速度：" + TransitionStr(SecondPropertyEnum.PTGJSD.ToString(), myProperty.C_property.GetSecondPropertyValue(SecondPropertyEnum.PTGJSD));
		YDSDLabel.text = "移动速度：" + TransitionStr(SecondPropertyEnum.YDSD.ToString(), myProperty.C_property.GetSecondPropertyValue(SecondPropertyEnum.YDSD));
		HPHFSDLabel.text = "HP回复速度：" + TransitionStr(SecondPropertyEnum.HPHFSD.ToString(), myProperty.C_property.GetSecondPropertyValue(SecondPropertyEnum.HPHFSD));
		MPHFSDLabel.text = "MP回复速度：" + TransitionStr(SecondPropertyEnum.MPHFSD.ToString(), myProperty.C_property.GetSecondPropertyValue(SecondPropertyEnum.MPHFSD));
	}

	/// <summary>
	/// Names that PropertyIsFloat marks hold fractions, so they are shown times 100 with two
	/// decimals and a percent sign: 0.155 becomes "15.50%". Any other value is printed with no
	/// decimals, so 123.4 becomes "123".
	/// </summary>
	private string TransitionStr(string P_name, float PropertyValue){
		string OutStr = string.Empty;
		bool isFloat = PropertyIsFloat(P_name);
		PropertyValue *= isFloat ? 100 : 1;
		OutStr += PropertyValue.ToString(isFloat ? "f2" : "f0");
		if(isFloat)OutStr += "%";
		return OutStr;
	}

	/// <summary>
	/// Only BJ, HB, MZ, PTGJSD and YDSD count as fractional. The test compares against each enum's
	/// ToString, so P_name must be the exact member name.
	/// </summary>
	public bool PropertyIsFloat(string P_name){
		if(P_name == SecondPropertyEnum.BJ.ToString() || P_name == SecondPropertyEnum.HB.ToString() || 
		   P_name == SecondPropertyEnum.MZ.ToString() || P_name == SecondPropertyEnum.PTGJSD.ToString() || 
		   P_name == SecondPropertyEnum.YDSD.ToString())
			return true;
		return false;
	}
}
