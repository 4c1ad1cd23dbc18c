/*
 * Builds the knapsack UI from CharacterKnapsack. At Start it shows the prop counts and creates one
 * item per saved equip in the grid for that equip's type. Saved equips marked as fitted are then
 * passed to EquipFitOutUI. The call uses the newly created UI item's Equip, so that item's FixOut
 * node is the one recorded.
 */
using UnityEngine;

//背包物品创建,控制
public class KnapsackGoodsCreate : MonoBehaviour {
	public GameObject Goods_X;//装备UIprefabs
	public GameObject WeaponGrid;//装备父类
	public GameObject JacketGrid;
	public GameObject PantsGrid;
	public GameObject ShoesGrid;
	public GameObject WristbandGrid;
	public GameObject NecklaceGrid;
	public GameObject[] PropGa = new GameObject[System.Enum.GetValues(typeof(PropEnum)).Length];//道具数量
	public UILabel[] PropLa = new UILabel[System.Enum.GetValues(typeof(PropEnum)).Length];
	
	private EquipFitOutUI myFitOutUI;
	private CharacterKnapsack myKnapsack;
	
	private void Start () {
		myKnapsack = GameObject.Find("_InitCharacter").GetComponent<CharacterKnapsack>();
		myFitOutUI = GameObject.Find("ControlScript").GetComponent<EquipFitOutUI>();

		//初始化道具UI
		UpdatePropUI();
		//初始化存储中的装备
		UpdateKnapsackEquipUI();
	}

	//创建装备
	public GameObject CreateKnapsackEquipItem(Equip myEquip){
		GameObject ParentGa = EquipparentGrid(myEquip.EquipType);
		GameObject ga = Instantiate(Goods_X, Vector3.zero, Quaternion.identity) as GameObject;
		ga.GetComponent<Equip>().AssignEquip(myEquip);//通知装备信息脚本
		ga.transform.parent = ParentGa.transform;
		ga.transform.localPosition = Vector3.zero;
		// The item takes the grid's scale, and the grid is repositioned after each added item.
		ga.transform.localScale = ParentGa.transform.localScale;
		ParentGa.GetComponent<UIGrid>().Reposition();
		return ga;
	}

	public void RepositionAnyGoods(){
		WeaponGrid.GetComponent<UIGrid>().Reposition();
		JacketGrid.GetComponent<UIGrid>().Reposition();
		PantsGrid.GetComponent<UIGrid>().Reposition();
		ShoesGrid.GetComponent<UIGrid>().Reposition();
		WristbandGrid.GetComponent<UIGrid>().Reposition();
		NecklaceGrid.GetComponent<UIGrid>().Reposition();
	}

	//装备找位置放
	private GameObject EquipparentGrid(EquipTypeEnum myType){
		switch(myType){
		case EquipTypeEnum.Weapon: return WeaponGrid;
		case EquipTypeEnum.Jacket: return JacketGrid;
		case EquipTypeEnum.Pants: return PantsGrid;
		case EquipTypeEnum.Shoes: return ShoesGrid;
		case EquipTypeEnum.Wristband: return WristbandGrid;
		case EquipTypeEnum.Necklace: return NecklaceGrid;
		default: return null;
		}
	}

	//更新所有道具UI
	public void UpdatePropUI(){
		// Index i is cast to PropEnum, so the enum values must run from zero upward. A count of
		// zero or less hides that prop's slot.
		for(int i = 0 ; i < System.Enum.GetValues(typeof(PropEnum)).Length ; i ++){
			int PropValue = myKnapsack.GetPropValue((PropEnum)i);
			PropLa[i].text = PropValue.ToString();
			if(PropValue <= 0){
				PropGa[i].SetActive(false);
			}else{
				PropGa[i].SetActive(true);
			}
		}
	}

	//Update所有的装备UI,生成装备还有穿戴装备并更新
	private void UpdateKnapsackEquipUI(){
		for(int i = 0 ;i < System.Enum.GetValues(typeof(EquipTypeEnum)).Length ; i ++){
			System.Collections.Generic.List<Equip> AtEquipList = myKnapsack.GetEquipList((EquipTypeEnum)i);
			for(int j = 0 ;j < AtEquipList.Count ; j ++){
				GameObject ga = CreateKnapsackEquipItem(AtEquipList[j]);
				if(AtEquipList[j].IsFitOut)myFitOutUI.EquipFitOut(ga.GetComponent<Equip>());
			}
		}
	}
}
