/*
 * Stores the player's prop counts and gear lists in PlayerPrefs. Awake rebuilds both from the
 * saved strings, and every change writes its part back at once. Each gear slot is one
 * newline-joined string of '|'-separated records, which SaveEquipStr writes and LoadEquipStr reads
 * in the same field order. Other code adds props and changes wear state through the Messenger
 * events AddProp and UpdateEquipDate, registered in Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 背包: a count per PropEnum and the gear of each slot. Both are saved in PlayerPrefs on each
/// change and loaded when the component wakes, so the bag outlives a scene and a restart.
/// </summary>
public class CharacterKnapsack : MonoBehaviour {
	/// <summary>
	/// 道具数量,按PropEnum索引
	/// </summary>
	public int[] PropItem = new int[Enum.GetValues(typeof(PropEnum)).Length];

	private const int KnapsackMaxSize = 16;
	private List<Equip>[] EquipItem = new List<Equip>[Enum.GetValues(typeof(EquipTypeEnum)).Length];
	/// <summary>
	/// NextEquipID is saved after each AddEquip and is never lowered, so IDs are not reused after a
	/// delete or a restart.
	/// </summary>
	private int NextEquipID = 1;

	void Awake(){
		for(int i = 0; i < PropItem.Length; i++){
			PropItem[i] = PlayerPrefs.GetInt("Prop" + (PropEnum)i, 0);
		}
		for(int i = 0; i < EquipItem.Length; i++){
			EquipItem[i] = new List<Equip>();
			// An unsaved slot reads as an empty string, whose Split gives one empty element; the
			// check skips it so the list starts empty.
			foreach(string str in PlayerPrefs.GetString("Knapsack" + (EquipTypeEnum)i, string.Empty).Split('\n')){
				if(str != string.Empty) EquipItem[i].Add(LoadEquipStr(str));
			}
		}
		NextEquipID = PlayerPrefs.GetInt("KnapsackNextID", 1);
	}

	void Start(){
		Messenger.AddListener<PropEnum>("AddProp", AddProp);
		Messenger.AddListener<Equip>("UpdateEquipDate", UpdateEquipDate);
	}

	//添加一个道具
	public void AddProp(PropEnum myProp){
		SetProp(myProp, PropItem[(int)myProp] + 1);
	}

	public int GetPropValue(PropEnum myProp){
		return PropItem[(int)myProp];
	}

	public void SetProp(PropEnum myProp, int value){
		PropItem[(int)myProp] = value;
		PlayerPrefs.SetInt("Prop" + myProp, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 存入一件装备的拷贝,返回新的ID(从1开始,不重复)
	/// </summary>
	public int AddEquip(Equip myEquip){
		Equip newEquip = new Equip();
		// The bag stores a new Equip filled by AssignEquip and given its own ID, not the caller's
		// object.
		newEquip.AssignEquip(myEquip);
		newEquip.EquipID = NextEquipID++;
		PlayerPrefs.SetInt("KnapsackNextID", NextEquipID);
		EquipItem[(int)newEquip.EquipType].Add(newEquip);
		SaveEquip(newEquip.EquipType);
		return newEquip.EquipID;
	}

	public Equip GetEquipItem(EquipTypeEnum myType, int myID){
		// Returns null when no gear of that type has the ID.
		return EquipItem[(int)myType].Find(e => e.EquipID == myID);
	}

	public List<Equip> GetEquipList(EquipTypeEnum myType){
		return EquipItem[(int)myType];
	}

	public int GetAtKnapsackSize(EquipTypeEnum myType){
		return EquipItem[(int)myType].Count;
	}

	public int GetMaxKnapsackSize(EquipTypeEnum myType){
		// The limit is 16 for every type; myType is not used.
		return KnapsackMaxSize;
	}

	public void DelEquip(EquipTypeEnum myType, int myID){
		EquipItem[(int)myType].RemoveAll(e => e.EquipID == myID);
		SaveEquip(myType);
	}

	//装备穿戴状态改变后存储
	void UpdateEquipDate(Equip myEquip){
		GetEquipItem(myEquip.EquipType, myEquip.EquipID).IsFitOut = myEquip.IsFitOut;
		SaveEquip(myEquip.EquipType);
	}

	void SaveEquip(EquipTypeEnum myType){
		List<string> strs = EquipItem[(int)myType].ConvertAll(e => SaveEquipStr(e));
		PlayerPrefs.SetString("Knapsack" + myType, string.Join("\n", strs.ToArray()));
		PlayerPrefs.Save();
	}

	string SaveEquipStr(Equip e){
		// The fourteen fields, indices 0 to 13, must keep the order that LoadEquipStr reads. A
		// null second-name list is written as an empty field.
		string[] fields = {
			e.EquipID.ToString(), ((int)e.EquipType).ToString(), e.EquipLevel.ToString(), ((int)e.EquipQuality).ToString(),
			e.EquipName, e.EquipSpriteIconName, e.Explain,
			string.Join(",", e.EquipFixedPropertyName), ValuesStr(e.EquipFixedPropertyValue),
			e.EquipSecondPropertyName == null ? string.Empty : string.Join(",", e.EquipSecondPropertyName), ValuesStr(e.EquipSecondPropertyValue),
			e.BuyPrice.ToString(), e.SellPrice.ToString(), e.IsFitOut ? "1" : "0"
		};
		return string.Join("|", fields);
	}

	Equip LoadEquipStr(string str){
		string[] fields = str.Split('|');
		Equip e = new Equip();
		e.EquipID = int.Parse(fields[0]);
		e.EquipType = (EquipTypeEnum)int.Parse(fields[1]);
		e.EquipLevel = int.Parse(fields[2]);
		e.EquipQuality = (EquipQualityEnum)int.Parse(fields[3]);
		e.EquipName = fields[4];
		e.EquipSpriteIconName = fields[5];
		e.Explain = fields[6];
		e.EquipFixedPropertyName = fields[7].Split(',');
		e.EquipFixedPropertyValue = StrValues(fields[8]);
		// An empty field gives an empty array, not an array holding one empty name.
		e.EquipSecondPropertyName = fields[9] == string.Empty ? new string[0] : fields[9].Split(',');
		e.EquipSecondPropertyValue = StrValues(fields[10]);
		e.BuyPrice = int.Parse(fields[11]);
		e.SellPrice = int.Parse(fields[12]);
		e.IsFitOut = fields[13] == "1";
		return e;
	}

	string ValuesStr(float[] values){
		// Values use the round-trip format and the invariant culture, so a value such as 0.15
		// reads back unchanged whatever the system's decimal mark.
		return values == null ? string.Empty : string.Join(",", Array.ConvertAll(values, v => v.ToString("R", CultureInfo.InvariantCulture)));
	}

	float[] StrValues(string str){
		return str == string.Empty ? new float[0] : Array.ConvertAll(str.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
	}
}
