// The start: does the engine's part for the town scene "GamePrepare", then presses its buttons as
// a player would, printing after each what the screen's labels show; then the battle the map
// starts, and the way back to town.
using System;
using UnityEngine;

public static class Program
{
    static TownScene town;

    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        // A saved game: a level 5 hero with 3000 gold from earlier battles.
        PlayerPrefs.SetInt("CharacterLevel", 5);
        SaveManager.getInstance().relive = 3000;
        SaveManager.getInstance().saveRelive();
        UnityEngine.Random.InitState(2);
        BattleScene.AddEnemyArt();

        town = TownScene.Build();
        Show("进入城镇");

        town.Potion.BuyHPPotion();
        EngineHost.RunFrame(0.02f);
        Show("购买HP药瓶");

        ShopGoodsShowUI weapon = FirstChild(town.Shop.WeaponGrid).GetComponent<ShopGoodsShowUI>();
        weapon.BuyEquipGoods();
        Console.WriteLine("购买窗口: " + town.BuyWindow.Content.text);
        town.BuyWindow.ButtonEquipYes();
        EngineHost.RunFrame(0.02f);
        Show("购买商店第一件武器");

        FirstChild(town.Bag.WeaponGrid).GetComponent<KnapsackGoodsShowUI>().ShowProperty();
        Console.WriteLine("装备属性: " + town.PropertyPanel.EquipName.text + " " + town.PropertyPanel.NeedLevel.text);
        town.PropertyPanel.FitOutIsPutEquip();
        EngineHost.RunFrame(0.02f);
        Show("穿戴这件武器");

        town.Map.OnClickBigLevelA();
        town.Map.OnClickLittleLevelA();
        Console.WriteLine("关卡窗口: " + town.Map.WindowLoadLevelLab.text + " " + town.Map.WindowUnlockLevelLab.text + " " + town.Map.WindowModelLab.text);
        town.Map.LoadLevel();
        Show("第1章 第1关 出发");

        // The engine loads the Loading scene, whose loader goes on to the battle.
        BattleScene.Loading();
        Console.WriteLine("Loading 场景之后: " + Application.loadedLevelName);
        EngineHost.NewScene();
        BattleScene battle = BattleScene.Build();
        Console.WriteLine("== 战斗开始");
        foreach (Transform enemy in battle.Spawner.transform)
        {
            EnemyProperty property = enemy.GetComponent<EnemyProperty>();
            Console.WriteLine("   " + enemy.name + "  LV." + property.Level + "  HP " + property.MaxHp);
        }
        Console.WriteLine("   " + battle.BossBar.BossName.text + " " + battle.BossBar.HPLabel.text);

        // A tap on the return-to-town button after the cards; the Loading scene goes on to the town.
        battle.PassLevel.ReturnTownGa.GetComponent<LoadScreen>().LoadGameScreen();
        BattleScene.Loading();
        Console.WriteLine("Loading 场景之后: " + Application.loadedLevelName);
        EngineHost.NewScene();
        town = TownScene.Build();
        Show("返回城镇");
    }

    static GameObject FirstChild(GameObject grid)
    {
        foreach (Transform child in grid.transform) return child.gameObject;
        return null;
    }

    static void Show(string step)
    {
        Console.WriteLine("== " + step);
        Console.WriteLine("   " + town.Gold.goldText.text + "  HP药瓶: " + town.Bag.PropLa[(int)PropEnum.HPPotion].text + "  " + town.Panel.GJLLabel.text + "  场景: " + Application.loadedLevelName);
        if (town.Warning.transform.localPosition.x == 0)
        {
            Console.WriteLine("   警告: " + town.Warning.Title.text + " - " + town.Warning.Content.text);
            town.Warning.ButtonClose();
        }
    }
}
