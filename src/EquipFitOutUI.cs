/*
 * Shows equipped items in the character's equipment slots and keeps the knapsack items' fitted
 * flags in step. EquipFitOut creates a slot icon through SetPosi, which leaves the icon in the
 * shared field ga, and then replaces whatever the slot held before. EquipUnloadOut removes the
 * icon. Both arrays are indexed by (int)EquipType, so EquipTypeEnum values must run from zero up
 * to one less than its count. Changes are announced over Messenger so that other listeners can
 * update stats and saved data.
 */
using UnityEngine;

//玩家装备游戏UI,游戏中的UI,穿戴装备就会在人物身上显示出来

public class EquipFitOutUI : MonoBehaviour {
	public Transform WeaponPosi;
	public Transform JacketPosi;
	public Transform PantsPosi;
	public Transform ShoesPosi;
	public Transform WristbandPosi;
	public Transform NecklacePosi;

	public GameObject Goods_X;
	public GameObject[] OutEquipUI = new GameObject[System.Enum.GetValues(typeof(EquipTypeEnum)).Length];//穿戴装备存储列表(游戏中的UI)
	public GameObject[] OutEquipFixOutUI = new GameObject[System.Enum.GetValues(typeof(EquipTypeEnum)).Length];//穿戴装备的Fitout列表(游戏中的UI)
	
	private GameObject ga;
	private CharacterKnapsack myKnapsack;
	
	private void Start () {
		myKnapsack = GameObject.Find("_InitCharacter").GetComponent<CharacterKnapsack>();
	}

	//背包穿戴装备
	public void EquipFitOut(Equip myEquip){
		switch(myEquip.EquipType){
		case EquipTypeEnum.Weapon: SetPosi(WeaponPosi);break;
		case EquipTypeEnum.Jacket: SetPosi(JacketPosi);break;
		case EquipTypeEnum.Pants: SetPosi(PantsPosi);break;
		case EquipTypeEnum.Shoes: SetPosi(ShoesPosi);break;
		case EquipTypeEnum.Wristband: SetPosi(WristbandPosi);break;
		case EquipTypeEnum.Necklace: SetPosi(NecklacePosi);break;
		}
		ga.GetComponent<Equip>().AssignEquip(myEquip);
		ga.GetComponent<Equip>().IsFitOut = true;
		myEquip.IsFitOut = true;

		// A slot icon destroyed by EquipUnloadOut compares equal to null under Unity object
		// equality, so an unloaded slot counts as empty here. The old entry must be read before
		// the FixOut slot is overwritten below.
		if(OutEquipUI[(int)myEquip.EquipType] != null){			
			OutEquipFixOutUI[(int)myEquip.EquipType].transform.parent.GetComponent<Equip>().IsFitOut = false;
			Messenger.Broadcast<Equip>("UpdateEquipDate", OutEquipFixOutUI[(int)myEquip.EquipType].transform.parent.GetComponent<Equip>());
			OutEquipFixOutUI[(int)myEquip.EquipType].SetActive(false);
			Destroy(OutEquipUI[(int)myEquip.EquipType]);
		}
		
		//添加穿戴装备的IconUI的FitOutUI节点到OutEquipFixOutUI装备列表中
		foreach(Transform item in myEquip.gameObject.transform){
			// Only a direct child named exactly "FixOut" is recorded. Its parent is later used to
			// reach this knapsack item when the slot is replaced or unloaded.
			if(item.gameObject.name == "FixOut"){
				OutEquipFixOutUI[(int)myEquip.EquipType] = item.gameObject;
			}
		}

		//添加穿戴装备的IconUI节点到OutEquipUI装备列表中
		OutEquipUI[(int)myEquip.EquipType] = ga;
		
		Messenger.Broadcast<Equip>("OutEquip", myEquip);//穿戴达到后通知人物属性修改
		myEquip.GetComponent<KnapsackGoodsShowUI>().FixOut.gameObject.SetActive(true);
		Messenger.Broadcast<Equip>("UpdateEquipDate", myEquip);//装备是否穿戴属性改变后通知存储至硬盘
	}
	
	public void EquipUnloadOut(Equip myEquip){
		Destroy(OutEquipUI[(int)myEquip.EquipType]);
		Messenger.Broadcast<Equip>("UnfixEquip", myEquip);

		// The knapsack item is reached through the recorded FixOut node's parent, not through
		// myEquip.
		OutEquipFixOutUI[(int)myEquip.EquipType].transform.parent.GetComponent<Equip>().IsFitOut = false;
		OutEquipFixOutUI[(int)myEquip.EquipType].transform.parent.GetComponent<KnapsackGoodsShowUI>().FixOut.gameObject.SetActive(false);
		myEquip.IsFitOut = false;
		Messenger.Broadcast<Equip>("UpdateEquipDate", myEquip);//装备是否穿戴属性改变后通知存储至硬盘
	}
	
	//设置穿戴的装备的GameObject的父类，并初始化装备信息
	private void SetPosi(Transform Myparent){
		// The new icon is left in ga, which EquipFitOut reads right after this call returns.
		ga = Instantiate(Goods_X, Vector3.zero, Quaternion.identity) as GameObject;
		ga.transform.parent = Myparent;
		ga.GetComponent<KnapsackGoodsShowUI>().Icon.depth = 10;
		ga.transform.localScale = Vector3.one;
		ga.transform.localPosition = Vector3.zero;
	}
}
