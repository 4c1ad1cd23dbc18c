using UnityEngine;

/// <summary>
/// 战斗中的角色: spawns the hero chosen in CharacterReClothes, hands it to CharacterProperty and
/// takes the hits of the enemies.
/// </summary>
public class CharacterControl : MonoBehaviour {
	[HideInInspector]
	public GameObject AtCharacterPrefab;//当前角色
	[HideInInspector]
	public CharacterProperty myC_property;
	public HPTextControl myC_hdTextControl;//角色头顶伤害信息
	[HideInInspector]
	public bool Damage;//是否受伤

	void Start(){
		myC_property = GameObject.Find("_InitCharacter").GetComponent<CharacterProperty>();
		CharacterReClothes myReClothes = GameObject.Find("_InitCharacter").GetComponent<CharacterReClothes>();
		AtCharacterPrefab = Instantiate(myReClothes.AtCharacterPrefab, transform.position, Quaternion.identity) as GameObject;
		AtCharacterPrefab.transform.parent = transform;
		myC_property.CharacterPrefab = AtCharacterPrefab;
		Equip myWeapon = myC_property.GetEquip(EquipTypeEnum.Weapon);
		myReClothes.UpdateWeaponModel(myWeapon.EquipLevel, myWeapon.EquipQuality);
	}

	//角色受伤
	public void DamagePlayer(string effectName){
		Damage = true;
	}

	//减少血量
	public void ReduceHP(int val){
		Messenger.Broadcast<int>("ReduceHP", val);
	}
}
