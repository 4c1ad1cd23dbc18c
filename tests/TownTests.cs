/*
 * Drives the town scene through its public methods and message broadcasts, then checks the saved
 * state and what each UI panel shows. Every test works on fresh state from GameTest, and some pass
 * data between scenes by writing PlayerPrefs or the bag and then calling Restart before
 * TownScene.Build. The scene reads saved state when it is built, so setup has to come first. Gold
 * lives in SaveManager's relive field, and the checks read it either directly or through
 * getRelive.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TownTests : GameTest
{
    /// <summary>
    /// Writes the gold amount to the singleton's relive field and then persists it, so a town built
    /// afterwards starts with this amount.
    /// </summary>
    static void SetGold(int gold)
    {
        SaveManager.getInstance().relive = gold;
        SaveManager.getInstance().saveRelive();
    }

    // Gear saved in the bag by an earlier scene, as the town finds it on a restart.
    static void SaveGear(params Equip[] gear)
    {
        // The character object carries the CharacterKnapsack, and Restart runs only after every
        // item is added. Items get IDs 1, 2, 3… in argument order, and later tests look them up by
        // those IDs.
        CharacterKnapsack bag = TownScene.StartCharacter().GetComponent<CharacterKnapsack>();
        foreach (Equip e in gear) bag.AddEquip(e);
        Restart();
    }

    [Fact]
    public void HeroLoadsAndFollowsItsMessages()
    {
        // These two keys are written before StartCharacter so the hero reads them when it loads.
        PlayerPrefs.SetInt("CharacterLevel", 3);
        PlayerPrefs.SetInt("CurExp", 250);
        SetGold(400);
        CharacterProperty hero = TownScene.StartCharacter().GetComponent<CharacterProperty>();
        Assert.Equal(3, hero.C_property.Level);
        Assert.Equal(250, hero.C_property.CurExp);
        // A fresh save gives the MJK_Man type with only the first two skills learned.
        Assert.Equal(AtCharacterTypeEnum.MJK_Man, hero.CharacterType);
        Assert.True(hero.IsLearnSkill(CharacterSkillEnum.Skill1));
        Assert.True(hero.IsLearnSkill(CharacterSkillEnum.Skill2));
        Assert.False(hero.IsLearnSkill(CharacterSkillEnum.Skill3));
        Assert.Equal(400, SaveManager.getInstance().relive);

        // AddGold with a negative amount subtracts, and ReduceGold subtracts a positive one: 400 −
        // 100 − 200 = 300.
        Messenger.Broadcast<int>("AddGold", -100);
        Messenger.Broadcast<int>("ReduceGold", 200);
        Assert.Equal(300, SaveManager.getInstance().getRelive());

        // 250 + 60 = 310 passes the 300 exp that level 3 needs, so the hero reaches level 4 with
        // 10 left over. Both values are written back to PlayerPrefs.
        Messenger.Broadcast<int>("AddExp", 60);
        Assert.Equal(4, hero.C_property.Level);
        Assert.Equal(10, hero.C_property.CurExp);
        Assert.Equal(4, PlayerPrefs.GetInt("CharacterLevel"));
        Assert.Equal(10, PlayerPrefs.GetInt("CurExp"));

        int maxHp = hero.C_property.MaxHp, maxMp = hero.C_property.MaxMp;
        // HP ends at max − 50 + 20 = max − 30, and MP at max − 30.
        Messenger.Broadcast<int>("ReduceHP", 50);
        Messenger.Broadcast<int>("AddHP", 20);
        Messenger.Broadcast<int>("ReduceMP", 30);
        Assert.Equal(maxHp - 30, hero.C_property.CurHp);
        Assert.Equal(maxMp - 30, hero.C_property.CurMp);
        // Both values are clamped. Adding far more MP stops at MaxMp, and a huge HP loss stops at
        // 0, not a negative value.
        Messenger.Broadcast<int>("AddMP", 1000);
        Messenger.Broadcast<int>("ReduceHP", 100000);
        Assert.Equal(maxMp, hero.C_property.CurMp);
        Assert.Equal(0, hero.C_property.CurHp);

        // Learning a skill also persists it as the string "Yes" under the skill's key.
        hero.LearnSkill(CharacterSkillEnum.Skill3);
        Assert.True(hero.IsLearnSkill(CharacterSkillEnum.Skill3));
        Assert.Equal("Yes", PlayerPrefs.GetString("Skill3"));
    }

    [Fact]
    public void PanelShowsTheHerosStats()
    {
        // With nothing saved, the panel shows a level-1 hero whose 0/100 exp means level 1 needs
        // 100. Attack 34 is twice the Might of 17, which matches the weapon formula checked in
        // WearingReplacingTakingOffAndSelling.
        TownScene town = TownScene.Build();
        CharacterPanelUI p = town.Panel;
        Assert.Equal("LV1 萌剑客 男", p.CharacterTypeAndLevelLabel.text);
        Assert.Equal("CharacterLogo1", p.CharacterLogo.spriteName);
        Assert.Equal("280/280", p.HPLabel.text);
        Assert.Equal("120/120", p.MPLabel.text);
        Assert.Equal("0/100", p.EXPLabel.text);
        Assert.Equal("力量：17", p.MightLabel.text);
        Assert.Equal("体质：18", p.ConsituionLabel.text);
        Assert.Equal("暴击：3.20%", p.BJLabel.text);
        Assert.Equal("攻击力：34", p.GJLLabel.text);
        Assert.Equal("防御力：33", p.FYLLabel.text);
        Assert.Equal("普通攻击速度：103.20%", p.PTGJSDLabel.text);
        Assert.Equal("HP回复速度：3", p.HPHFSDLabel.text);

        // 130 exp passes the 100 needed for level 2 and leaves 30. A bar value of 0.15 then means
        // 30 out of the 200 that level 2 needs. The labels refresh only when UpdatePropertyUI is
        // called explicitly before they are read.
        Messenger.Broadcast<int>("AddExp", 130);
        p.UpdatePropertyUI();
        Assert.Equal("LV2 萌剑客 男", p.CharacterTypeAndLevelLabel.text);
        Assert.Equal(0.15f, p.ExpBar.value, 3);
    }

    [Fact]
    public void AppearanceWrapsSavesTheTypeAndArmsTheSpawnedHero()
    {
        GameObject character = TownScene.StartCharacter();
        CharacterReClothes clothes = character.GetComponent<CharacterReClothes>();
        // Each index wraps around its own count: 8, 5 and 6 wrap to 0, and −1 wraps to 7, 4 and 5.
        // So there are 8 body choices, 5 hair models and 6 hair textures.
        clothes.AtCharacterIndex = 8;
        clothes.HairModelIndex = 5;
        clothes.HairTextureIndex = 6;
        Assert.Equal(new[] { 0, 0, 0 }, new[] { clothes.AtCharacterIndex, clothes.HairModelIndex, clothes.HairTextureIndex });
        clothes.AtCharacterIndex = -1;
        clothes.HairModelIndex = -1;
        clothes.HairTextureIndex = -1;
        Assert.Equal(new[] { 7, 4, 5 }, new[] { clothes.AtCharacterIndex, clothes.HairModelIndex, clothes.HairTextureIndex });

        // Assets go into EngineHost under the paths the component builds. Body prefabs sit under
        // the type folder. A hair texture path joins the hair model index and the texture index,
        // so model 2 with texture 4 gives HairTexture2_4.
        GameObject model = EngineHost.MakePrefab("SJS_Woman3");
        EngineHost.AddAsset("CharacterModel/SJS_Woman/SJS_Woman3", model);
        GameObject hair = EngineHost.MakePrefab("HairModel2");
        Mesh mesh = new Mesh();
        hair.AddComponent<MeshPrefab>().mesh = mesh;
        EngineHost.AddAsset("CharacterModel/SJS_Woman/HairModel/HairModel2", hair);
        Texture2D texture = new Texture2D();
        EngineHost.AddAsset("CharacterModel/SJS_Woman/HairTexture/HairTexture2_4", texture);
        // The index is set before the type, and the saved CharacterType key is checked to hold 3
        // afterwards. The hero's CharacterProperty also follows the new type.
        clothes.AtCharacterIndex = 3;
        clothes.AtCharacterType = AtCharacterTypeEnum.SJS_Woman;
        clothes.HairModelIndex = 2;
        clothes.HairTextureIndex = 4;
        Assert.Same(model, clothes.AtCharacterPrefab);
        Assert.Equal(3, PlayerPrefs.GetInt("CharacterType"));
        Assert.Equal(AtCharacterTypeEnum.SJS_Woman, character.GetComponent<CharacterProperty>().CharacterType);
        // GetHairMesh returns the mesh from the MeshPrefab component on the loaded hair prefab.
        Assert.Same(mesh, clothes.GetHairMesh());
        Assert.Same(texture, clothes.GetHairTexture());

        GameObject hero = new GameObject("Hero");
        CharacterAutoReClothes auto = hero.AddComponent<CharacterAutoReClothes>();
        auto.WeaponPosi = TownScene.Make("Hand", hero.transform).transform;
        // The spawned hero is found through CharacterProperty.CharacterPrefab, and its
        // CharacterAutoReClothes holds the WeaponPosi hand transform.
        character.GetComponent<CharacterProperty>().CharacterPrefab = hero;
        // At level 30, Orange gear loads Weapon3 from the Orange folder, while Blue gear at the
        // same level loads Weapon6 from the Common folder.
        EngineHost.AddAsset("CharacterModel/Weapon/Orange/Weapon3", EngineHost.MakePrefab("Weapon3"));
        EngineHost.AddAsset("CharacterModel/Weapon/Common/Weapon6", EngineHost.MakePrefab("Weapon6"));
        clothes.UpdateWeaponModel(30, EquipQualityEnum.Orange);
        Assert.Equal("Weapon3", clothes.AtCharacterWeaponModel.name);
        clothes.UpdateWeaponModel(30, EquipQualityEnum.Blue);
        // The weapon reaches the hand only after a frame. A single child after two updates means
        // the Blue model replaced the Orange one instead of being added beside it.
        Frame();
        Assert.Equal(1, ChildCount(auto.WeaponPosi.gameObject));
        Assert.Equal("Weapon6", Child(auto.WeaponPosi.gameObject, 0).name);
    }

    [Fact]
    public void EveryItemOfTheTableGetsNamePriceAndStats()
    {
        // The suffix for each type's names is indexed by the enum value. Index 0, the weapon, has
        // an empty suffix, so a weapon only has to have a non-empty name.
        string[] words = { "", "上装", "下装", "鞋子", "护腕", "项链" };
        foreach (EquipTypeEnum type in Enum.GetValues(typeof(EquipTypeEnum)))
        {
            foreach (EquipQualityEnum quality in new[] { EquipQualityEnum.White, EquipQualityEnum.Blue, EquipQualityEnum.PurPle, EquipQualityEnum.Orange, EquipQualityEnum.Red })
            {
                // Levels 0 to 80 in steps of 5 across five qualities cover every row of the
                // equipment table for each type.
                for (int level = 0; level <= 80; level += 5)
                {
                    Equip e = NewEquip(type, level, quality);
                    Assert.True(e.EquipName.Length > words[(int)type].Length, e.EquipName);
                    Assert.EndsWith(words[(int)type], e.EquipName);
                    Assert.True(e.BuyPrice >= 200);
                    // The sell price is half the buy price, truncated by the int cast: a buy price
                    // of 775 sells for 387.
                    Assert.Equal((int)(e.BuyPrice * 0.5f), e.SellPrice);
                    Assert.NotNull(e.EquipSpriteIconName);
                    for (int i = 0; i < 2; i++)
                    {
                        Assert.NotEqual("", e.ConvertPropertyName(e.EquipFixedPropertyName[i]));
                        Assert.True(e.EquipFixedPropertyValue[i] > 0);
                    }
                    // Only Purple quality and above have random second properties, and each must
                    // map to a display name and have a positive value.
                    if (quality >= EquipQualityEnum.PurPle)
                    {
                        Assert.NotEmpty(e.EquipSecondPropertyName);
                        foreach (string name in e.EquipSecondPropertyName) Assert.NotEqual("", e.ConvertPropertyName(name));
                        foreach (float value in e.EquipSecondPropertyValue) Assert.True(value > 0);
                    }
                }
            }
        }
        Equip sword = NewEquip(EquipTypeEnum.Weapon, 10, EquipQualityEnum.White);
        Assert.Equal("青钢剑", sword.EquipName);
        Assert.Equal("CommonWeapon2", sword.EquipSpriteIconName);
        // Price and attack are ranges because both values are rolled at random within a band.
        Assert.InRange(sword.BuyPrice, 750, 799);
        Assert.InRange(sword.EquipFixedPropertyValue[1], 28, 36);
        Equip jacket = NewEquip(EquipTypeEnum.Jacket, 10, EquipQualityEnum.PurPle);
        // Calling InitEquip again as White clears the Purple second properties, so re-initialising
        // never keeps old rolls.
        jacket.InitEquip(EquipTypeEnum.Jacket, 10, EquipQualityEnum.White);
        Assert.Empty(jacket.EquipSecondPropertyName);
        // The same rolls run under a culture that uses a comma as the decimal separator. The
        // 0.01–0.015 range checks that fractional stats keep their small scale there. Twenty runs
        // cover several random property picks.
        OnCommaDecimalDevice(() =>
        {
            for (int i = 0; i < 20; i++)
            {
                Equip e = NewEquip(EquipTypeEnum.Weapon, 0, EquipQualityEnum.PurPle);
                for (int j = 0; j < e.EquipSecondPropertyName.Length; j++)
                {
                    if (e.PropertyIsFloat(e.EquipSecondPropertyName[j])) Assert.InRange(e.EquipSecondPropertyValue[j], 0.01f, 0.015f);
                }
            }
        });

        Equip copy = new Equip();
        // AssignEquip copies level, property names and second property values from a fresh Purple
        // weapon whose first fixed property is Might.
        copy.AssignEquip(NewEquip(EquipTypeEnum.Weapon, 40, EquipQualityEnum.PurPle));
        Assert.Equal(40, copy.EquipLevel);
        Assert.Equal("Might", copy.EquipFixedPropertyName[0]);
        Assert.NotEmpty(copy.EquipSecondPropertyValue);
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // DebugEquip writes to Console. The finally block puts the real Console.Out back even if
        // the call throws, so later tests still log normally.
        Console.SetOut(log);
        try { copy.DebugEquip(); } finally { Console.SetOut(console); }
        Assert.Contains("名称：" + copy.EquipName, log.ToString());
        Assert.Contains("固定属性---力量:", log.ToString());
    }

    [Fact]
    public void ShopStocksAndSellsGearIntoTheBag()
    {
        SetGold(5000);
        TownScene town = TownScene.Build();
        foreach (GameObject grid in new[] { town.Shop.WeaponGrid, town.Shop.JacketGrid, town.Shop.NecklaceGrid })
        {
            // Each shop category is stocked with two to four items at random.
            Assert.InRange(ChildCount(grid), 2, 4);
        }
        int stock = ChildCount(town.Shop.WeaponGrid);
        GameObject tile = Child(town.Shop.WeaponGrid, 0);
        Equip goods = tile.GetComponent<Equip>();
        ShopGoodsShowUI show = tile.GetComponent<ShopGoodsShowUI>();
        Assert.Equal(5, goods.EquipLevel);
        Assert.Equal("LV 5", show.Lv.text);
        Assert.Equal("金币： " + goods.BuyPrice, show.Gold.text);
        Assert.Equal(goods.EquipName, show.Name.text);
        Assert.Equal(goods.EquipSpriteIconName, show.Icon.spriteName);
        // Tiles are laid out 200 units apart along x.
        Assert.Equal(200, Child(town.Shop.WeaponGrid, 1).transform.localPosition.x);
        // The name colour is indexed by quality, and only White, Blue and Purple are listed. The
        // loop therefore also checks that these grids stock nothing above Purple, because a higher
        // quality would index past the array.
        Color[] nameColours = { new Color(1, 1, 1), new Color(0.19f, 0.39f, 1f), new Color(0.58f, 0.24f, 1f) };
        foreach (GameObject grid in new[] { town.Shop.WeaponGrid, town.Shop.JacketGrid, town.Shop.PantsGrid, town.Shop.ShoesGrid })
        {
            foreach (Transform item in grid.transform)
            {
                Assert.Equal(nameColours[(int)item.GetComponent<Equip>().EquipQuality], item.GetComponent<ShopGoodsShowUI>().Name.gradientTop);
            }
        }

        // Buying first opens a confirmation window with the price and name. ButtonNo closes it and
        // changes nothing.
        show.BuyEquipGoods();
        Assert.True(Shown(town.BuyWindow));
        Assert.Equal("是否花费" + goods.BuyPrice + "金币购买 " + goods.EquipName, town.BuyWindow.Content.text);
        town.BuyWindow.ButtonNo();
        Assert.False(Shown(town.BuyWindow));

        show.BuyEquipGoods();
        town.BuyWindow.ButtonEquipYes();
        // The purchase completes after a frame. It takes the price from gold, updates the window's
        // own gold label and leaves the shop's stock count unchanged. The item lands in the bag as
        // ID 1 and gets a tile in the bag's weapon grid.
        Frame();
        Assert.False(Shown(town.BuyWindow));
        Assert.Equal(5000 - goods.BuyPrice, SaveManager.getInstance().getRelive());
        Assert.Equal("金币：" + (5000 - goods.BuyPrice), town.BuyWindow.CharacterGoldUI.text);
        Assert.Equal(stock, ChildCount(town.Shop.WeaponGrid));
        Equip kept = town.Knapsack.GetEquipItem(EquipTypeEnum.Weapon, 1);
        Assert.Equal(goods.EquipName, kept.EquipName);
        Assert.Equal(1, ChildCount(town.Bag.WeaponGrid));
        Assert.Equal(1, Child(town.Bag.WeaponGrid, 0).GetComponent<Equip>().EquipID);
    }

    [Fact]
    public void ShopWarnsWithoutGoldOrRoom()
    {
        SetGold(100);
        TownScene town = TownScene.Build();
        // 300 is more than the 100 gold held, so confirming shows the gold warning and leaves gold
        // untouched.
        town.BuyWindow.BuyEquipWindow(300, "铁剑", NewEquip(EquipTypeEnum.Weapon, 5, EquipQualityEnum.White));
        town.BuyWindow.ButtonEquipYes();
        Assert.True(Shown(town.Warning));
        Assert.Equal("金币不足！", town.Warning.Content.text);
        Assert.Equal(100, SaveManager.getInstance().relive);
        town.Warning.ButtonClose();
        Assert.False(Shown(town.Warning));

        // The loop fills the shoes slots to GetMaxKnapsackSize. The next purchase costs 50, which
        // 100 gold covers, so only the full-bag check can refuse it.
        for (int i = 0; i < town.Knapsack.GetMaxKnapsackSize(EquipTypeEnum.Shoes); i++)
        {
            town.Knapsack.AddEquip(NewEquip(EquipTypeEnum.Shoes, 0, EquipQualityEnum.White));
        }
        town.BuyWindow.BuyEquipWindow(50, "布衣鞋子", NewEquip(EquipTypeEnum.Shoes, 0, EquipQualityEnum.White));
        town.BuyWindow.ButtonEquipYes();
        Assert.Equal("背包已满，请整理后在购买！", town.Warning.Content.text);
        Assert.Equal(100, SaveManager.getInstance().relive);
    }

    [Fact]
    public void PotionsCostByLevelAndStopAtTen()
    {
        // Gold starts at 0 here, and the label shows the level-1 HP potion price of 250, so the
        // first purchase is refused.
        TownScene town = TownScene.Build();
        Assert.Equal("金币：250", town.Potion.Golds.text);
        town.Potion.BuyHPPotion();
        Assert.Equal("金币不足！", town.Warning.Content.text);
        Assert.Equal(0, town.Knapsack.GetPropValue(PropEnum.HPPotion));

        // 600 − 250 for HP − 250 for MP leaves 100.
        Messenger.Broadcast<int>("AddGold", 600);
        town.Potion.BuyHPPotion();
        town.Potion.BuyMPPotion();
        Assert.Equal(100, SaveManager.getInstance().getRelive());
        // Each potion count shows as text, and its icon is active only when the count is above
        // zero, as the Ticket at 0 shows.
        Assert.Equal("1", town.Bag.PropLa[(int)PropEnum.HPPotion].text);
        Assert.True(town.Bag.PropGa[(int)PropEnum.MPPotion].activeSelf);
        Assert.False(town.Bag.PropGa[(int)PropEnum.Ticket].activeSelf);

        // Ten MP potions is the limit. The purchase is refused with 1000 gold on hand, and the
        // gold stays 1000.
        town.Knapsack.SetProp(PropEnum.MPPotion, 10);
        Messenger.Broadcast<int>("AddGold", 900);
        town.Potion.BuyMPPotion();
        Assert.Equal("MP药瓶数量达到最大值", town.Warning.Content.text);
        Assert.Equal(1000, SaveManager.getInstance().relive);

        // Potion counts outlive a restart, so the rebuilt bag still shows the HP potion bought
        // earlier.
        Restart();
        town = TownScene.Build();
        Assert.Equal(1, town.Knapsack.GetPropValue(PropEnum.HPPotion));
        Assert.Equal("1", town.Bag.PropLa[(int)PropEnum.HPPotion].text);
    }

    [Fact]
    public void BagLaysOutSavedGearAndWearsWhatWasWorn()
    {
        Equip worn = NewEquip(EquipTypeEnum.Weapon, 0, EquipQualityEnum.White);
        worn.IsFitOut = true;
        // The worn White weapon becomes ID 1. Tickets are read from the PropTicket key when the
        // town is built.
        SaveGear(worn, NewEquip(EquipTypeEnum.Weapon, 0, EquipQualityEnum.Blue), NewEquip(EquipTypeEnum.Pants, 0, EquipQualityEnum.PurPle));
        PlayerPrefs.SetInt("PropTicket", 3);
        TownScene town = TownScene.Build();

        // Saved gear is sorted into the grid of its own type, in save order.
        Assert.Equal(2, ChildCount(town.Bag.WeaponGrid));
        Assert.Equal(1, ChildCount(town.Bag.PantsGrid));
        Assert.Equal(0, ChildCount(town.Bag.JacketGrid));
        GameObject first = Child(town.Bag.WeaponGrid, 0);
        // The worn marker shows only on the worn item. The tile background is coloured by quality,
        // in the same Blue and Purple values the shop uses for names.
        Assert.True(first.GetComponent<KnapsackGoodsShowUI>().FixOut.gameObject.activeSelf);
        Assert.False(Child(town.Bag.WeaponGrid, 1).GetComponent<KnapsackGoodsShowUI>().FixOut.gameObject.activeSelf);
        Assert.Equal(new Color(0.19f, 0.39f, 1f), Child(town.Bag.WeaponGrid, 1).GetComponent<KnapsackGoodsShowUI>().Back.color);
        Assert.Equal(new Color(0.58f, 0.24f, 1f), Child(town.Bag.PantsGrid, 0).GetComponent<KnapsackGoodsShowUI>().Back.color);
        Assert.NotNull(town.FitOut.OutEquipUI[(int)EquipTypeEnum.Weapon]);
        // Gear saved as worn is put on during loading. It fills the fit-out slot and raises attack
        // above the bare 34.
        Assert.Equal(1, town.Property.GetEquip(EquipTypeEnum.Weapon).EquipID);
        Assert.True(town.Property.C_property.GetSecondPropertyValue(SecondPropertyEnum.GJL) > 34);
        Assert.Equal("3", town.Bag.PropLa[(int)PropEnum.Ticket].text);
        Assert.True(town.Bag.PropGa[(int)PropEnum.Ticket].activeSelf);
        Assert.False(town.Bag.PropGa[(int)PropEnum.HPPotion].activeSelf);

        GameObject pants = Child(town.Bag.PantsGrid, 0);
        pants.GetComponent<KnapsackGoodsShowUI>().ShowProperty();
        // The property panel opens 170 units to the right of the clicked tile.
        Assert.Equal(pants.transform.position + new Vector3(170, 0, 0), town.PropertyPanel.transform.position);
        Assert.EndsWith("下装", town.PropertyPanel.EquipName.text);
    }

    [Fact]
    public void WearingReplacingTakingOffAndSelling()
    {
        Equip sword = NewEquip(EquipTypeEnum.Weapon, 0, EquipQualityEnum.White);
        // Items get IDs in order: 1 is the level-0 White sword, 2 is the level-0 Purple weapon and
        // 3 is the level-10 White weapon that the level-1 hero cannot wear.
        SaveGear(sword, NewEquip(EquipTypeEnum.Weapon, 0, EquipQualityEnum.PurPle), NewEquip(EquipTypeEnum.Weapon, 10, EquipQualityEnum.White));
        TownScene town = TownScene.Build();
        EquipPropertyPanelUI panel = town.PropertyPanel;
        KnapsackGoodsShowUI first = Child(town.Bag.WeaponGrid, 0).GetComponent<KnapsackGoodsShowUI>();
        KnapsackGoodsShowUI second = Child(town.Bag.WeaponGrid, 1).GetComponent<KnapsackGoodsShowUI>();

        first.ShowProperty();
        Assert.Equal(sword.EquipName, panel.EquipName.text);
        Assert.Equal(Color.white, panel.EquipName.color);
        Assert.Equal("装备类型：武器", panel.EquipType.text);
        Assert.Equal("需求等级：0", panel.NeedLevel.text);
        Assert.Equal("出售价格：" + sword.SellPrice, panel.SellPriceUI.text);
        Assert.StartsWith("力量：", panel.FixedPropertyValue.text);
        Assert.Contains("\n攻击力：", panel.FixedPropertyValue.text);
        // A White item has no second properties, so the second title is hidden and the panel keeps
        // its smaller 280×350 background.
        Assert.False(panel.SecondPropertyTitle.gameObject.activeSelf);
        Assert.Equal("装备", panel.FitOutLabel.text);
        Assert.Equal(new Vector3(280, 350, 0), panel.HideBack.size);

        panel.FitOutIsPutEquip();
        Frame();
        int withSword = (int)town.Property.C_property.GetSecondPropertyValue(SecondPropertyEnum.GJL);
        // Attack after wearing is the base 34 plus the weapon's attack value plus twice its Might,
        // so Might 5 and attack 30 would give 74. The panel closes after the action.
        Assert.Equal(34 + (int)sword.EquipFixedPropertyValue[1] + 2 * (int)sword.EquipFixedPropertyValue[0], withSword);
        Assert.Equal("攻击力：" + withSword, town.Panel.GJLLabel.text);
        Assert.True(town.Knapsack.GetEquipItem(EquipTypeEnum.Weapon, 1).IsFitOut);
        Assert.False(Shown(panel));

        second.ShowProperty();
        Assert.True(panel.SecondPropertyTitle.gameObject.activeSelf);
        // Wearing a second weapon of the same type takes the first one off. The markers and
        // IsFitOut flags swap, and only one model stays in the hand.
        panel.FitOutIsPutEquip();
        Frame();
        Assert.False(first.FixOut.gameObject.activeSelf);
        Assert.True(second.FixOut.gameObject.activeSelf);
        Assert.False(town.Knapsack.GetEquipItem(EquipTypeEnum.Weapon, 1).IsFitOut);
        Assert.True(town.Knapsack.GetEquipItem(EquipTypeEnum.Weapon, 2).IsFitOut);
        Assert.Equal(1, ChildCount(town.FitOut.WeaponPosi.gameObject));

        second.ShowProperty();
        // For worn gear the button changes to take off, and the sell button is hidden.
        Assert.Equal("卸下", panel.FitOutLabel.text);
        Assert.False(panel.SellGa.activeSelf);
        panel.FitOutIsPutEquip();
        Frame();
        Assert.Equal("攻击力：34", town.Panel.GJLLabel.text);
        Assert.False(second.FixOut.gameObject.activeSelf);
        Assert.Equal(0, ChildCount(town.FitOut.WeaponPosi.gameObject));

        // Item 3 needs level 10, so wearing it is refused with a level warning and stats stay
        // unchanged.
        Child(town.Bag.WeaponGrid, 2).GetComponent<KnapsackGoodsShowUI>().ShowProperty();
        panel.FitOutIsPutEquip();
        Assert.Equal("人物等级不足", town.Warning.Content.text);
        Assert.Equal("攻击力：34", town.Panel.GJLLabel.text);

        first.ShowProperty();
        // Selling adds the item's sell price to gold, which starts at 0 here. It also removes the
        // item from the knapsack and its tile from the grid.
        panel.SaleEquip();
        Frame();
        Assert.Equal(sword.SellPrice, SaveManager.getInstance().getRelive());
        Assert.Null(town.Knapsack.GetEquipItem(EquipTypeEnum.Weapon, 1));
        Assert.Equal(2, ChildCount(town.Bag.WeaponGrid));
    }

    [Fact]
    public void GoldLabelFlashAndMessages()
    {
        SetGold(100);
        TownScene town = TownScene.Build();
        // The town's gold label follows AddGold and ReduceGold broadcasts right away.
        Assert.Equal("金币:100", town.Gold.goldText.text);
        Messenger.Broadcast<int>("AddGold", 50);
        Assert.Equal("金币:150", town.Gold.goldText.text);
        Messenger.Broadcast<int>("ReduceGold", 30);
        Assert.Equal("金币:120", town.Gold.goldText.text);

        GoldAnim anim = town.Gold.gameObject.AddComponent<GoldAnim>();
        anim.goldText = town.Gold.goldText;
        // The colour is set before the frame runs. ReductionColor must then bring back this colour
        // after setColour has turned the label red.
        town.Gold.goldText.color = new Color(1, 0.8f, 0);
        Frame();
        anim.setColour();
        Assert.Equal(new Color(1, 0, 0, 1), town.Gold.goldText.color);
        anim.ReductionColor();
        Assert.Equal(new Color(1, 0.8f, 0), town.Gold.goldText.color);

        InfoControl info = TownScene.Make<InfoControl>("Info", null);
        // The list is attached before the frame so the InfoControl has it when it starts
        // listening.
        info.textL = TownScene.Make<UITextList>("List", info.transform);
        Frame();
        Messenger.Broadcast<string>("AddInfo", "获得金币");
        // 5 exp causes no level-up and so adds no line. The later 100 brings the total to 105,
        // past the 100 that level 1 needs, and adds the level-up line even after a level load has
        // been started.
        Messenger.Broadcast<int>("AddExp", 5);
        Application.LoadLevelAsync("Level");
        Messenger.Broadcast<int>("AddExp", 100);
        Assert.Equal(new[] { "获得金币", "角色升至 2级" }, info.textL.lines.ToArray());
    }

    [Fact]
    public void MapUncoversChaptersAndStartsAStage()
    {
        // Chapter 2 with stage 0 passed, at character level 8, decides which map form shows and
        // which stages are open.
        PlayerPrefs.SetInt("PassBigLevel", 2);
        PlayerPrefs.SetInt("PassLittleLevel", 0);
        PlayerPrefs.SetInt("CharacterLevel", 8);
        TownScene town = TownScene.Build();
        MapControlUI map = town.Map;
        Assert.False(map.MapForms[0].activeSelf);
        Assert.False(map.MapForms[1].activeSelf);
        Assert.True(map.MapForms[2].activeSelf);
        Assert.False(map.LoadLevelWindow.activeSelf);

        // In chapter A, stage 2 is open and not marked new, and the icons after it stay hidden.
        map.OnClickBigLevelA();
        Assert.True(map.CombatIconOn[1].activeSelf);
        Assert.Equal("", map.CombatNewLabel[1].text);
        Assert.False(map.CombatIconBack[2].activeSelf);

        // In chapter B, its first stage is the newest: it has the new label and a cyan button.
        // Stage 2 is still locked.
        map.OnClickBigLevelB();
        Assert.True(map.LevelBack2.activeSelf);
        Assert.True(map.CombatIconOn[0].activeSelf);
        Assert.Equal("新关卡", map.CombatNewLabel[0].text);
        Assert.Equal(new Color(0.3f, 1, 1), map.CombatIconOn[0].GetComponent<UIButton>().defaultColor);
        Assert.False(map.CombatIconOn[1].activeSelf);
        Assert.True(map.CombatIconOff[1].activeSelf);

        // A locked stage opens no fight window. Stage 1 opens it as 2-1 with unlock level 5 in
        // normal mode.
        map.OnClickLittleLevelB();
        Assert.False(map.WindowFightGa.activeSelf);
        map.OnClickLittleLevelA();
        Assert.Equal("2-1", map.WindowLoadLevelLab.text);
        Assert.Equal("解锁等级-5", map.WindowUnlockLevelLab.text);
        Assert.Equal("普通之战", map.WindowModelLab.text);
        Assert.True(map.WindowFightGa.activeSelf);
        // The rank does not go below normal. Four steps up reach the top rank, which also shows
        // its own explanation.
        map.DownRankLevel();
        Assert.Equal("普通之战", map.WindowModelLab.text);
        for (int i = 0; i < 4; i++) map.UpRankLevel();
        Assert.Equal("森狱之炎", map.WindowModelLab.text);
        Assert.True(map.SenYuExplainGa.activeSelf);

        // The top rank costs 5 tickets. With 4 the load is refused with a warning and the scene
        // does not change. With 6, one ticket is left.
        town.Knapsack.SetProp(PropEnum.Ticket, 4);
        map.LoadLevel();
        Assert.Equal("森狱入场券不足！", town.Warning.Content.text);
        Assert.Equal("GamePrepare", Application.loadedLevelName);
        town.Knapsack.SetProp(PropEnum.Ticket, 6);
        // A successful load records chapter 2, stage 1 and the rank in ScreenData. It then opens
        // the Loading scene with the target name stored in LoadingStr, and LoadingControl loads
        // that target on its next frame.
        map.LoadLevel();
        Assert.Equal(1, town.Knapsack.GetPropValue(PropEnum.Ticket));
        Assert.Equal(2, town.ScreenData.atBigLevelIndex);
        Assert.Equal(1, town.ScreenData.atLittleLevelIndex);
        Assert.Equal(ScreenRankEnum.SenYu, town.ScreenData.Rank);
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Equal("Level", LoadingStr.LoadingName);
        new GameObject("Loading").AddComponent<LoadingControl>();
        Frame();
        Assert.Equal("Level", Application.loadedLevelName);

        // A stage in a chapter the hero has not reached shows the level-check window instead of
        // the fight window.
        map.OnClickBigLevelC();
        map.OnClickLittleLevelA();
        Assert.True(map.WindowLevelChaGa.activeSelf);
        Assert.False(map.WindowFightGa.activeSelf);
    }
}
