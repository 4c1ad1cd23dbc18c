/*
 * Keeps the player character's stats, learned skills, worn equipment and type, and applies changes
 * that arrive as Messenger events. Start registers the handlers and builds the stats from the
 * saved level. On first run it grants the starting skills, then it restores skills, type and
 * experience from PlayerPrefs; gold is held in SaveManager's relive value. Wearing or removing an
 * item updates the slot arrays, the CharacterKnapsack item flags and, for weapons, the
 * CharacterReClothes model. It then rebuilds every equipment bonus from the worn slots.
 */
using UnityEngine;
using System;
public class CharacterProperty : MonoBehaviour {
	/// <summary>
	/// 角色的属性
	/// </summary>
	[HideInInspector]
	public BaseProperty C_property = new BaseProperty ();
	
	[HideInInspector]
	public GameObject CharacterPrefab=null;

	//角色属性等级升级条目
	float[] propertyLevelRate = new float[]{0.76f,0.47f,0.62f,0.82f,0.52f};
	/// <summary>
	/// 存储角色所拥有的技能信息
	/// </summary>
	bool[] CharacterSkill = new bool[Enum.GetValues(typeof(CharacterSkillEnum)).Length];




	private AtCharacterTypeEnum characterType;

	/// <summary>
	///得到和修复角色类型
	/// </summary>
	[HideInInspector]
	public AtCharacterTypeEnum CharacterType {
		get { return characterType; }
		set { 
			// Every write also stores the type under the "CharacterType" key, so Start's own
			// assignment saves it again.
			characterType = value; 
			//地址：CharacterScript.CharacterReClothes.AtCharacterType();
			PlayerPrefs.SetInt("CharacterType",(int)value);
		}
	}


	/// <summary>
	///存储角色所装备的装备，为数组
	/// </summary>
	Equip[] CharacterEquip = new Equip[Enum.GetValues(typeof(EquipTypeEnum)).Length];
	/// <summary>
	///判断装备是否装上
	/// </summary>
	[HideInInspector]
	public bool[] IsCharacterEquip = new bool[Enum.GetValues(typeof(EquipTypeEnum)).Length];
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);//_InitCharacter在场景切换时保留
		//注册属性变化的事件
		Messenger.AddListener<int>("AddGold",AddGold);
		Messenger.AddListener<int>("AddExp",AddExp);
		Messenger.AddListener<int>("AddHP",AddHP);
		Messenger.AddListener<int>("ReduceHP",ReduceHP);
		Messenger.AddListener<int>("AddMP",AddMP);
		Messenger.AddListener<int>("ReduceMP",ReduceMP);
		Messenger.AddListener<int>("ReduceGold",ReduceGold);

		// Both handlers use the passed item's EquipType to pick the slot in CharacterEquip and the
		// matching flag in IsCharacterEquip.
		Messenger.AddListener<Equip>("OutEquip",OutEquip);
		Messenger.AddListener<Equip>("UnfixEquip",UnfixEquip);

		//初始化属性
		C_property.InitializeProperty(PlayerPrefs.GetInt("CharacterLevel",1),propertyLevelRate);
		//判断是否为第一次测试
		if(PlayerPrefs.GetString("OneOperation",String.Empty)==String.Empty){
			// Runs only while the "OneOperation" key has no stored string. The Skill1 and Skill2
			// keys are written before the loop below reads them, so a new save starts with those
			// two learned; the IsShortcuts keys store the skills' enum names.
			SaveManager.getInstance().relive = SaveManager.getInstance().getRelive();
			//默认获得两个技能
			PlayerPrefs.SetString("Skill1","Yes");
			PlayerPrefs.SetString("Skill2","Yes");
			PlayerPrefs.SetString("Skill1IsShortcuts",CharacterSkillEnum.Skill1.ToString());
			PlayerPrefs.SetString("Skill2IsShortcuts",CharacterSkillEnum.Skill2.ToString());
		}
		//得到角色所拥有的技能的信息
		for(int i=0;i<CharacterSkill.Length;i++){
			// A missing key reads as String.Empty, so any skill never saved as "Yes" stays false.
			CharacterSkill[i] = PlayerPrefs.GetString(((CharacterSkillEnum)i).ToString(),String.Empty) == "Yes"? true:false;
		}
		//设置角色类型
		CharacterType = (AtCharacterTypeEnum)PlayerPrefs.GetInt("CharacterType",(int)AtCharacterTypeEnum.MJK_Man);
		//加载金币
		SaveManager.getInstance().relive = SaveManager.getInstance().getRelive();
		//加载经验
		C_property.AddExp(PlayerPrefs.GetInt("CurExp",0));


		//布置金币
		if(Application.loadedLevelName == "GamePrepare")
			Messenger.Broadcast<int>("UpdateCharacterGold",SaveManager.getInstance().relive);

	}
	/// <summary>
	///角色学习技能
	/// </summary>
	public void LearnSkill(CharacterSkillEnum myskill){
		// Sets the in-memory flag and persists it under the enum name, the same key Start reads,
		// so the skill survives a restart.
		CharacterSkill[(int)myskill] = true;
		PlayerPrefs.SetString(myskill.ToString(),"Yes");
	}
	/// <summary>
	///判断角色是否学习该技能
	/// </summary>
	public bool IsLearnSkill(CharacterSkillEnum myskill){
		return CharacterSkill[(int)myskill];
	}
	/// <summary>
	///更新金币
	/// </summary>
	public void	updadeGaldText(){
		
		// Does nothing unless a Gold instance with a label exists in the scene; the label shows
		// the caption plus relive, and its object is switched off and back on.
		if(Gold.instance!=null  &&Gold.instance.goldText != null){
			Gold.instance.goldText.text="金币:"+SaveManager.getInstance().relive;
			Gold.instance.goldText.gameObject.SetActive(false);
			Gold.instance.goldText.gameObject.SetActive(true);
		}
	}
	//添加，减少金币
	public void	AddGold(int val){
		// Gold changes go to SaveManager's relive and are saved at once; Mathf.Abs means
		// AddGold(-30) and AddGold(30) both add 30.
		SaveManager.getInstance().relive += Mathf.Abs(val);
		SaveManager.getInstance().saveRelive();
		updadeGaldText();
	}
	public void ReduceGold(int val){

		// Subtracts the absolute value the same way: ReduceGold(30) and ReduceGold(-30) both take
		// away 30.
		SaveManager.getInstance().relive -= Mathf.Abs(val);

		SaveManager.getInstance().saveRelive();

		updadeGaldText();
		
	}
	//添加，减少生命
	public void AddHP(int val){
		// HP and MP changes only touch C_property's current values; nothing here saves them.
		C_property.CurHp += Mathf.Abs(val);
	}
	public void ReduceHP(int val){
		// A zero or negative amount is replaced by a random integer from 0 to 9, because
		// Random.Range with int bounds excludes the upper one.
		if(val<=0)
			val = UnityEngine.Random.Range(0,10);
		C_property.CurHp -= Mathf.Abs(val);
	}
	//添加，减少MP
	public void	AddMP(int val){
		C_property.CurMp += Mathf.Abs(val);
	}
	public void ReduceMP(int val){
		C_property.CurMp -= Mathf.Abs(val);
	}
	//添加经验
	public void AddExp(int val){
		// The level is read before adding experience so the comparison below can tell whether this
		// amount raised it.
		int oldLevel = C_property.Level;
		C_property.AddExp(Mathf.Abs(val));
		// The level-up message goes out only in the "Level" scene, and only when the level rose.
		if(Application.loadedLevelName == "Level" && C_property.Level > oldLevel){
			Messenger.Broadcast<string>("AddInfo","角色升至 "+C_property.Level+"级");
		}
	}
	/// <summary>
	///装备某装备
	/// </summary>
	public Equip GetEquip(EquipTypeEnum myType){
		// Without a worn item this returns a fresh Equip with default fields (EquipID 0,
		// EquipLevel 0). CharacterReClothes treats that result as no weapon.
		if(IsCharacterEquip[(int)myType] == true)
			return CharacterEquip[(int)myType];
		else
		{
			return new Equip();
		}
	}
	/// <summary>
	///角色穿上某装备
	/// </summary>
	public void OutEquip(Equip myEquip){
		
  		//判断该装备是否已经装备
		if(IsCharacterEquip[(int)myEquip.EquipType] == true){

			//将背包里面对应的装备也卸下
			EquipTypeEnum myType = CharacterEquip[(int)myEquip.EquipType].EquipType;
			// The previously worn item is looked up in CharacterKnapsack by type and ID and marked
			// as no longer fitted before its slot is overwritten.
			int myID = CharacterEquip[(int)myEquip.EquipType].EquipID;
			gameObject.GetComponent<CharacterKnapsack>().GetEquipItem(myType,myID).IsFitOut = false;
		}

		//添加到角色装备类内
		CharacterEquip[(int)myEquip.EquipType] = new Equip();
		// The slot holds a copy made with AssignEquip rather than the passed object, so later
		// changes to that object do not alter the worn stats.
		CharacterEquip[(int)myEquip.EquipType].AssignEquip(myEquip);
		//更新背包IsFitOut
		
		gameObject.GetComponent<CharacterKnapsack>().GetEquipItem(myEquip.EquipType,myEquip.EquipID).IsFitOut = true;

		// The flag must be set before GetEquip and UpdateEquipProperty below, because both ignore
		// a slot whose flag is false.
		IsCharacterEquip[(int)myEquip.EquipType] = true;
		//更新武器模型
		if(myEquip.EquipType == EquipTypeEnum.Weapon){
			Equip  myWeapon = GetEquip(EquipTypeEnum.Weapon);
			gameObject.GetComponent<CharacterReClothes>().UpdateWeaponModel(myWeapon.EquipLevel,myWeapon.EquipQuality);
		}
		// Bonuses are rebuilt from every worn slot rather than adjusted by a difference, so
		// replacing an item cannot count its old stats twice.
		UpdateEquipProperty();
		
	}
	/// <summary>
	///角色卸下某装备
	/// </summary>
	public void UnfixEquip(Equip myEquip){

		// Clears the stored copy, the slot and its flag, then rebuilds the bonuses so the removed
		// item's stats drop out.
		CharacterEquip[(int)myEquip.EquipType].IsFitOut = false;
		CharacterEquip[(int)myEquip.EquipType] =  null;
		IsCharacterEquip[(int)myEquip.EquipType] = false;
		//更新人物属性
		UpdateEquipProperty();

	}
	//更新装备附加的人物属性
	private void UpdateEquipProperty(){
		//初始化装备属性
		foreach(BasePropertyEnum myn in Enum.GetValues(typeof(BasePropertyEnum))){
			// Every equipment bonus is zeroed first; the loops below then add back only the worn
			// items.
			C_property.SetEquipBasePropertyValue(myn,0);
		}
		foreach(SecondPropertyEnum myn in Enum.GetValues(typeof(SecondPropertyEnum))){
			C_property.SetEquipSecondPropertyValue(myn,0);
		}
		//  叠加已经装备的属性
		for(int i=0;i<CharacterEquip.Length;i++){
			if(IsCharacterEquip[i] == true){
				//叠加固定属性
				for(int j= 0 ;j < CharacterEquip[i].EquipFixedPropertyName.Length;j++){
					// Fixed properties count for every worn item.
					addEquipProperty(i,j,"Fixed");
				}

				//非普通装备叠加随机属性
				if(CharacterEquip[i].EquipQuality != EquipQualityEnum.White && 
				   CharacterEquip[i].EquipQuality != EquipQualityEnum.Blue){
					// Secondary properties are added only for qualities other than White and Blue.
					for(int j = 0; j < CharacterEquip[i].EquipSecondPropertyName.Length;j++)
						addEquipProperty(i,j,"Second");
				}

			}


		}

	}
	/// <summary>
	///添加装备属性
	/// </summary>
	private void addEquipProperty(int EquipIndex,int Propertyindex,string FixedOrSecond){
		
		string pName = string.Empty;
		float  pValue = 0;
		
		if(FixedOrSecond == "Fixed"){
			pName = CharacterEquip[EquipIndex].EquipFixedPropertyName[Propertyindex];
			pValue = CharacterEquip[EquipIndex].EquipFixedPropertyValue[Propertyindex];
		}
		else if(FixedOrSecond == "Second"){
			pName = CharacterEquip[EquipIndex].EquipSecondPropertyName[Propertyindex];
			pValue = CharacterEquip[EquipIndex].EquipSecondPropertyValue[Propertyindex];
		}

		// The five BasePropertyEnum names go to the base bonuses with the value truncated to int
		// (7.8 becomes 7). Any other name is parsed as a SecondPropertyEnum and added as a float.
		if(pName == BasePropertyEnum.Consituion.ToString()|| 
		   pName == BasePropertyEnum.Might.ToString()||
		   pName == BasePropertyEnum.Nimbleness.ToString()||
		   pName == BasePropertyEnum.Willpower.ToString()||
		   pName == BasePropertyEnum.Wit.ToString()){

			C_property.Add_EquipBasePropertyValue((BasePropertyEnum)Enum.Parse(typeof(BasePropertyEnum),pName),(int)pValue);
		}
		else{
			C_property.Add_EquipSecondPropertyValue((SecondPropertyEnum)Enum.Parse(typeof(SecondPropertyEnum),pName),pValue);			
		}
	}
}
