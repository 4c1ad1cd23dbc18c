/*
 * Keeps a character's level, experience, HP and MP, and computes every stat on demand from the
 * level, the per-stat rates and the equipment bonus arrays, with nothing cached. Until
 * InitializeProperty supplies rates, levelRate is all zero, so each base stat is 10 plus
 * equipment. AddExp levels up and writes the level and experience to PlayerPrefs.
 */
using UnityEngine;
using System;

/// <summary>
/// 角色属性: the five base stats grow with the level at their rates (BasePropertyEnum order), plus
/// the equipment bonus; the nine secondary stats derive from the base stats, plus the equipment
/// bonus. BJ, HB, MZ, PTGJSD and YDSD are fractions of one, the others whole numbers.
/// </summary>
public class BaseProperty {
	float[] levelRate = new float[Enum.GetValues(typeof(BasePropertyEnum)).Length];
	int[] equipBaseValue = new int[Enum.GetValues(typeof(BasePropertyEnum)).Length];
	float[] equipSecondValue = new float[Enum.GetValues(typeof(SecondPropertyEnum)).Length];

	int level = 1;
	public int Level {
		get { return level; }
	}

	int curExp;
	public int CurExp {
		get { return curExp; }
	}
	//升级所需经验
	public int MaxExp {
		// For example, level 5 needs 500 experience to reach level 6.
		get { return level * 100; }
	}

	public int MaxHp {
		get { return 100 + GetBasePropertyValue(BasePropertyEnum.Consituion) * 10; }
	}
	public int MaxMp {
		get { return 50 + GetBasePropertyValue(BasePropertyEnum.Wit) * 5; }
	}

	int curHp;
	public int CurHp {
		get { return curHp; }
		// Clamped to the range 0 to MaxHp, so setting 9999 stores MaxHp.
		set { curHp = value < 0 ? 0 : value > MaxHp ? MaxHp : value; }
	}
	int curMp;
	public int CurMp {
		get { return curMp; }
		set { curMp = value < 0 ? 0 : value > MaxMp ? MaxMp : value; }
	}

	//初始化属性
	public void InitializeProperty(int mylevel, float[] rate){
		level = mylevel;
		// The passed array is kept, not copied, and needs one entry per BasePropertyEnum value.
		levelRate = rate;
		curExp = 0;
		CurHp = MaxHp;
		CurMp = MaxMp;
	}

	//添加经验,满经验升级,并存储等级和经验
	public void AddExp(int val){
		curExp += val;
		// The loop lets one large gain cross several levels. At level 1 with 0 exp, adding 350
		// leaves 250 at level 2, then 50 at level 3, and HP and MP are refilled at each level.
		while(curExp >= MaxExp){
			curExp -= MaxExp;
			level++;
			CurHp = MaxHp;
			CurMp = MaxMp;
		}
		PlayerPrefs.SetInt("CharacterLevel", level);
		PlayerPrefs.SetInt("CurExp", curExp);
	}

	//基础属性 = 等级成长 + 装备附加
	public int GetBasePropertyValue(BasePropertyEnum myType){
		// Level 5 with rate 0.5 gives 10 + 25 = 35 plus the bonus; a Consituion of 35 makes MaxHp
		// 450.
		return 10 + (int)(level * levelRate[(int)myType] * 10) + equipBaseValue[(int)myType];
	}

	//二级属性由基础属性换算 + 装备附加
	public float GetSecondPropertyValue(SecondPropertyEnum myType){
		float value = 0;
		switch(myType){
		case SecondPropertyEnum.BJ: value = GetBasePropertyValue(BasePropertyEnum.Nimbleness) * 0.002f; break;
		case SecondPropertyEnum.HB: value = GetBasePropertyValue(BasePropertyEnum.Nimbleness) * 0.001f; break;
		case SecondPropertyEnum.MZ: value = GetBasePropertyValue(BasePropertyEnum.Wit) * 0.002f; break;
		case SecondPropertyEnum.GJL: value = GetBasePropertyValue(BasePropertyEnum.Might) * 2; break;
		case SecondPropertyEnum.FYL: value = GetBasePropertyValue(BasePropertyEnum.Consituion) + GetBasePropertyValue(BasePropertyEnum.Willpower); break;
		case SecondPropertyEnum.PTGJSD: value = 1 + GetBasePropertyValue(BasePropertyEnum.Nimbleness) * 0.002f; break;
		case SecondPropertyEnum.YDSD: value = 1 + GetBasePropertyValue(BasePropertyEnum.Nimbleness) * 0.001f; break;
		// The division is done on integers before the conversion to float, so a Consituion of 37
		// gives 7, not 7.4.
		case SecondPropertyEnum.HPHFSD: value = GetBasePropertyValue(BasePropertyEnum.Consituion) / 5; break;
		case SecondPropertyEnum.MPHFSD: value = GetBasePropertyValue(BasePropertyEnum.Willpower) / 5; break;
		}
		return value + equipSecondValue[(int)myType];
	}

	public void SetEquipBasePropertyValue(BasePropertyEnum myType, int value){
		equipBaseValue[(int)myType] = value;
	}
	public void SetEquipSecondPropertyValue(SecondPropertyEnum myType, float value){
		equipSecondValue[(int)myType] = value;
	}
	public void Add_EquipBasePropertyValue(BasePropertyEnum myType, int value){
		equipBaseValue[(int)myType] += value;
	}
	public void Add_EquipSecondPropertyValue(SecondPropertyEnum myType, float value){
		equipSecondValue[(int)myType] += value;
	}
}
