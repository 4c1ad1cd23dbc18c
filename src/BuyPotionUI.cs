/*
 * Sells HP and MP potions in the shop at a price fixed when the panel starts. Each buy first
 * enforces the per-potion cap, then checks the gold held in SaveManager's relive value. Only after
 * both checks pass does it broadcast the gold deduction and the new prop and refresh the knapsack
 * prop display.
 */
using UnityEngine;

public class BuyPotionUI : MonoBehaviour
{

    public UILabel Golds;
    public WarningWindowUI WarningWindow;
    private const int HpMpMax = 10;
    private CharacterProperty myProperty;
    private CharacterKnapsack myKnapsack;

    private int myPrice;

    private KnapsackGoodsCreate myKnapsackGoods;
    void Start()
    {
        myProperty = GameObject.Find("_InitCharacter").GetComponent<CharacterProperty>();
        myKnapsack = GameObject.Find("_InitCharacter").GetComponent<CharacterKnapsack>();
        myKnapsackGoods = GameObject.Find("ControlScript").GetComponent<KnapsackGoodsCreate>();
        // The price follows the character's level at Start and is not recomputed later: level 3
        // gives 3 * 50 + 200 = 350.
        myPrice = myProperty.C_property.Level * 50 + 200;
        Golds.text = "金币：" + myPrice;
    }


    public void BuyHPPotion()
    {
        // Each potion type is capped at HpMpMax, so the buy is refused once the knapsack already
        // holds 10.
        if (myKnapsack.PropItem[(int)PropEnum.HPPotion] >= HpMpMax)
        {
            WarningWindow.ShowWindow("警告", "HP药瓶数量达到最大值");
            return;
        }
        // Buying is allowed when gold equals the price, leaving exactly zero.
        if (SaveManager.getInstance().relive - myPrice < 0)
        {
            WarningWindow.ShowWindow("警告", "金币不足！");
            return;
        }
        Messenger.Broadcast<int>("ReduceGold", myPrice);//after Buy potion reduce glod
        Messenger.Broadcast<PropEnum>("AddProp", PropEnum.HPPotion);
        myKnapsackGoods.UpdatePropUI();
    }

    public void BuyMPPotion()
    {
        if (myKnapsack.PropItem[(int)PropEnum.MPPotion] >= HpMpMax)
        {
            WarningWindow.ShowWindow("警告", "MP药瓶数量达到最大值");
            return;
        }
        if (SaveManager.getInstance().relive - myPrice < 0)
        {
            WarningWindow.ShowWindow("警告", "金币不足！");
            return;
        }
        Messenger.Broadcast<int>("ReduceGold", myPrice);//after Buy potion reduce glod
        Messenger.Broadcast<PropEnum>("AddProp", PropEnum.MPPotion);
        myKnapsackGoods.UpdatePropUI();
    }
}
