/*
 * Confirmation dialog for buying one shop equipment item, shown and hidden by moving it between
 * the origin and an off-screen x of 10000 rather than by deactivating it. BuyEquipWindow stores
 * the price and the equip. ButtonEquipYes then checks gold and bag space, deducts gold through a
 * broadcast, rebuilds the shop slot for that equip type and moves the equip into the knapsack.
 */
using UnityEngine;

public class BuyWindowUI : MonoBehaviour
{
    public UILabel CharacterGoldUI;
    public UILabel Content;
    public WarningWindowUI WarningWindow;
    public static BuyWindowUI instance = null;

    private int myPrice;
    private Equip buyEquip;

    private CharacterProperty myProperty;

    private CharacterKnapsack myKnapsack;

    private ShopGoodsCreate myShopGoods;

    private KnapsackGoodsCreate myKnapsackGoods;
    void Start()
    {
        instance = this;
        myProperty = GameObject.Find("_InitCharacter").GetComponent<CharacterProperty>();
        myKnapsack = GameObject.Find("_InitCharacter").GetComponent<CharacterKnapsack>();
        myShopGoods = GameObject.Find("ControlScript").GetComponent<ShopGoodsCreate>();
        myKnapsackGoods = GameObject.Find("ControlScript").GetComponent<KnapsackGoodsCreate>();
        // The label listens for gold updates while this object is enabled, and OnDisable removes
        // the listener. The broadcast right after fills the label with the current saved gold.
        Messenger.AddListener<int>("UpdateCharacterGold", UpdateCharacterGold);
        Messenger.Broadcast<int>("UpdateCharacterGold", SaveManager.getInstance().relive);
        this.gameObject.transform.localPosition = new Vector3(10000, 0, 0);//hide Elsewhere
    }
    void OnDisable()
    {
        Messenger.RemoveListener<int>("UpdateCharacterGold", UpdateCharacterGold);
    }
    public void BuyEquipWindow(int price, string name, Equip myEquip)
    {
        this.gameObject.transform.localPosition = new Vector3(0, 0, 0);//show is here
        myPrice = price;
        buyEquip = myEquip;
        Content.text = "是否花费" + price.ToString() + "金币购买 " + name;
    }

    public void ButtonEquipYes()
    {
        // Hiding happens before the checks, so a refused purchase still closes the dialog and
        // shows only the warning.
        this.gameObject.transform.localPosition = new Vector3(10000, 0, 0);//hide Elsewhere
        if (SaveManager.getInstance().relive - myPrice < 0)
        {
            WarningWindow.ShowWindow("警告", "金币不足！");
            return;
        }
        // Capacity is checked per equip type, comparing the current count for that type with its
        // maximum.
        if (myKnapsack.GetAtKnapsackSize(buyEquip.EquipType) >= myKnapsack.GetMaxKnapsackSize(buyEquip.EquipType))
        {
            WarningWindow.ShowWindow("警告", "背包已满，请整理后在购买！");
            return;
        }
        Messenger.Broadcast<int>("ReduceGold", myPrice);
        UpdateCharacterGold(SaveManager.getInstance().relive);

        // The type is read before the equip's GameObject is destroyed, because the shop restocks a
        // slot of that type.
        EquipTypeEnum type = buyEquip.EquipType;
        //Destroy Calss Buy Equip GameObject
        DestroyImmediate(buyEquip.gameObject);
        //Update shopGoods
        myShopGoods.CreateShopEquipItem(type);
        //Equip是存储起来的
        int createID = myKnapsack.AddEquip(buyEquip);
        // The ID returned by the knapsack is stored on the equip before its knapsack entry is
        // created.
        buyEquip.EquipID = createID;
        //Update myKnapsackGoods
        myKnapsackGoods.CreateKnapsackEquipItem(buyEquip);

    }

    public void UpdateCharacterGold(int val)
    {
        CharacterGoldUI.text = "金币：" + val.ToString();
    }

    public void ButtonNo()
    {
        this.gameObject.transform.localPosition = new Vector3(10000, 0, 0);//behide other
    }
}
