// Builds, in the engine's place, the objects of the town scene "GamePrepare" as the scripts look
// them up or are handed them. Scenes and prefabs are engine data, so the host makes them here.
using UnityEngine;

/// <summary>
/// Keeps references to the built town's components so Program can press buttons and read labels
/// after Build returns.
/// </summary>
public class TownScene
{
    /// <summary>
    /// Each field points to a component of this scene, except InitCharacter, which may come from an
    /// earlier scene.
    /// </summary>
    public GameObject InitCharacter;
    public CharacterProperty Property;
    public CharacterKnapsack Knapsack;
    public ScreenDataControl ScreenData;
    public KnapsackGoodsCreate Bag;
    public ShopGoodsCreate Shop;
    public EquipFitOutUI FitOut;
    public BuyWindowUI BuyWindow;
    public EquipPropertyPanelUI PropertyPanel;
    public CharacterPanelUI Panel;
    public BuyPotionUI Potion;
    public MapControlUI Map;
    public WarningWindowUI Warning;
    public Gold Gold;

    /// <summary>"_InitCharacter" comes from the scene before, which keeps it: its Start has run before the town's.</summary>
    public static GameObject StartCharacter()
    {
        GameObject character = new GameObject("_InitCharacter");
        // CharacterKnapsack's Awake loads the prop counts and gear from PlayerPrefs, so a newly
        // made character still starts with the saved bag.
        character.AddComponent<CharacterProperty>();
        character.AddComponent<CharacterKnapsack>();
        character.AddComponent<ScreenDataControl>();
        character.AddComponent<CharacterReClothes>();
        EngineHost.RunFrame(0.02f);
        return character;
    }

    public static TownScene Build()
    {
        Application.LoadLevelAsync("GamePrepare");
        TownScene town = new TownScene();
        GameObject kept = GameObject.Find("_InitCharacter");
        // A found "_InitCharacter" is reused, so its character state carries over into this town.
        // StartCharacter makes a new one only when GameObject.Find returns null.
        town.InitCharacter = kept != null ? kept : StartCharacter();
        // These three components are read from the character object rather than made here, so
        // every town build shares the same instances that the battle scripts find through
        // "_InitCharacter".
        town.Property = town.InitCharacter.GetComponent<CharacterProperty>();
        town.Knapsack = town.InitCharacter.GetComponent<CharacterKnapsack>();
        town.ScreenData = town.InitCharacter.GetComponent<ScreenDataControl>();

        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        // Every UI object below is parented under UI Root, and the property panel also gets this
        // root as myUIRoot.
        Transform root = new GameObject("UI Root").transform;

        // The warning window is built first because BuyWindow, PropertyPanel, Potion and Map are
        // all handed this same instance as their WarningWindow.
        town.Warning = Make<WarningWindowUI>("Warning_Window", root);
        town.Warning.Title = Make<UILabel>("Title", town.Warning.transform);
        town.Warning.Content = Make<UILabel>("Content", town.Warning.transform);

        town.Gold = Make<Gold>("Gold", root);
        town.Gold.goldText = Make<UILabel>("GoldLabel", town.Gold.transform);

        // One Goods_X prefab is shared: the bag and the fit-out UI both get it as Goods_X.
        GameObject goodsX = GoodsPrefab();
        // The bag, shop and fit-out scripts sit together on one object named ControlScript.
        GameObject control = new GameObject("ControlScript");
        town.Bag = control.AddComponent<KnapsackGoodsCreate>();
        town.Shop = control.AddComponent<ShopGoodsCreate>();
        town.FitOut = control.AddComponent<EquipFitOutUI>();
        town.Bag.Goods_X = goodsX;
        town.Bag.WeaponGrid = Grid("Knapsack_Weapon", root);
        town.Bag.JacketGrid = Grid("Knapsack_Jacket", root);
        town.Bag.PantsGrid = Grid("Knapsack_Pants", root);
        town.Bag.ShoesGrid = Grid("Knapsack_Shoes", root);
        town.Bag.WristbandGrid = Grid("Knapsack_Wristband", root);
        town.Bag.NecklaceGrid = Grid("Knapsack_Necklace", root);
        // The loop bound comes from PropGa, and PropLa is indexed with the same i, so PropLa needs
        // at least as many slots. Each holder is named "Prop" plus the PropEnum name, such as
        // PropHPPotion, and Program reads the count label at PropLa[(int)PropEnum.HPPotion].
        for (int i = 0; i < town.Bag.PropGa.Length; i++)
        {
            town.Bag.PropGa[i] = new GameObject("Prop" + (PropEnum)i);
            town.Bag.PropGa[i].transform.parent = root;
            town.Bag.PropLa[i] = Make<UILabel>("Count", town.Bag.PropGa[i].transform);
        }
        town.Shop.Shop_x = ShopPrefab();
        town.Shop.WeaponGrid = Grid("Shop_Weapon", root);
        town.Shop.JacketGrid = Grid("Shop_Jacket", root);
        town.Shop.PantsGrid = Grid("Shop_Pants", root);
        town.Shop.ShoesGrid = Grid("Shop_Shoes", root);
        town.Shop.WristbandGrid = Grid("Shop_Wristband", root);
        town.Shop.NecklaceGrid = Grid("Shop_Necklace", root);
        town.FitOut.Goods_X = goodsX;
        town.FitOut.WeaponPosi = Make("WeaponPosi", root).transform;
        town.FitOut.JacketPosi = Make("JacketPosi", root).transform;
        town.FitOut.PantsPosi = Make("PantsPosi", root).transform;
        town.FitOut.ShoesPosi = Make("ShoesPosi", root).transform;
        town.FitOut.WristbandPosi = Make("WristbandPosi", root).transform;
        town.FitOut.NecklacePosi = Make("NecklacePosi", root).transform;

        // Program prints Content after a shop tile's BuyEquipGoods and before ButtonEquipYes
        // confirms the purchase.
        town.BuyWindow = Make<BuyWindowUI>("Buy_Window", root);
        town.BuyWindow.CharacterGoldUI = Make<UILabel>("Gold", town.BuyWindow.transform);
        town.BuyWindow.Content = Make<UILabel>("Content", town.BuyWindow.transform);
        town.BuyWindow.WarningWindow = town.Warning;

        // The character panel must exist before the property panel is wired, because the property
        // panel receives it as myC_PanelUI.
        town.Panel = Make<CharacterPanelUI>("Character_Panel", root);
        Transform p = town.Panel.transform;
        town.Panel.CharacterLogo = Make<UISprite>("Logo", p);
        town.Panel.CharacterTypeAndLevelLabel = Make<UILabel>("TypeAndLevel", p);
        town.Panel.HPLabel = Make<UILabel>("HP", p);
        town.Panel.MPLabel = Make<UILabel>("MP", p);
        town.Panel.EXPLabel = Make<UILabel>("EXP", p);
        town.Panel.ExpBar = Make<UIProgressBar>("ExpBar", p);
        town.Panel.MightLabel = Make<UILabel>("Might", p);
        town.Panel.WitLabel = Make<UILabel>("Wit", p);
        town.Panel.NimblenessLabel = Make<UILabel>("Nimbleness", p);
        town.Panel.ConsituionLabel = Make<UILabel>("Consituion", p);
        town.Panel.WillpowerLabel = Make<UILabel>("Willpower", p);
        town.Panel.BJLabel = Make<UILabel>("BJ", p);
        town.Panel.HBLabel = Make<UILabel>("HB", p);
        town.Panel.MZLabel = Make<UILabel>("MZ", p);
        town.Panel.GJLLabel = Make<UILabel>("GJL", p);
        town.Panel.FYLLabel = Make<UILabel>("FYL", p);
        town.Panel.PTGJSDLabel = Make<UILabel>("PTGJSD", p);
        town.Panel.YDSDLabel = Make<UILabel>("YDSD", p);
        town.Panel.HPHFSDLabel = Make<UILabel>("HPHFSD", p);
        town.Panel.MPHFSDLabel = Make<UILabel>("MPHFSD", p);

        town.PropertyPanel = Make<EquipPropertyPanelUI>("Equip_Property_Panel", root);
        EquipPropertyPanelUI e = town.PropertyPanel;
        Transform t = e.transform;
        e.myC_PanelUI = town.Panel;
        e.WarningWindow = town.Warning;
        e.Back = Make<UISprite>("Back", t);
        e.HideBack = Make<BoxCollider>("HideBack", t);
        e.EquipName = Make<UILabel>("EquipName", t);
        e.EquipType = Make<UILabel>("EquipType", t);
        e.NeedLevel = Make<UILabel>("NeedLevel", t);
        e.Icon = Make<UISprite>("Icon", t);
        e.IconBack = Make<UISprite>("IconBack", t);
        e.SellPriceUI = Make<UILabel>("SellPrice", t);
        e.FixedPropertyTitle = Make<UILabel>("FixedTitle", t);
        e.FixedPropertyValue = Make<UILabel>("FixedValue", t);
        e.SecondPropertyTitle = Make<UILabel>("SecondTitle", t);
        e.SecondPropertyValue = Make<UILabel>("SecondValue", t);
        e.Explain = Make<UILabel>("Explain", t);
        e.SellGa = Make("Sell", t);
        e.FitOutLabel = Make<UILabel>("FitOut", t);
        e.myUIRoot = root;
        // Two new, empty AudioClip objects fill the put-on and take-off sound fields.
        e.EquipPutAudio = new AudioClip();
        e.EquipOutAudio = new AudioClip();

        town.Potion = Make<BuyPotionUI>("Potion_Shop", root);
        town.Potion.Golds = Make<UILabel>("Price", town.Potion.transform);
        town.Potion.WarningWindow = town.Warning;

        town.Map = Make<MapControlUI>("Map", root);
        MapControlUI m = town.Map;
        m.WarningWindow = town.Warning;
        m.LevelBack1 = Make("LevelBack1", m.transform);
        m.LevelBack2 = Make("LevelBack2", m.transform);
        m.LoadLevelWindow = Make("LoadLevelWindow", m.transform);
        // The seven map forms are named MapForm1 to MapForm7 (index plus one) and placed under
        // LevelBack1.
        m.MapForms = new GameObject[7];
        for (int i = 0; i < m.MapForms.Length; i++) m.MapForms[i] = Make("MapForm" + (i + 1), m.LevelBack1.transform);
        // The four Combat arrays are parallel, with nine entries each, and the loop fills all
        // nine. Entry i is built as CombatBack(i+1) under LevelBack2. It holds a CombatOn sprite
        // carrying a UIButton and a New label, and a sibling CombatOff object.
        m.CombatIconOn = new GameObject[9];
        m.CombatNewLabel = new UILabel[9];
        m.CombatIconOff = new GameObject[9];
        m.CombatIconBack = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            m.CombatIconBack[i] = Make("CombatBack" + (i + 1), m.LevelBack2.transform);
            m.CombatIconOn[i] = Make<UISprite>("CombatOn", m.CombatIconBack[i].transform).gameObject;
            m.CombatIconOn[i].AddComponent<UIButton>();
            m.CombatNewLabel[i] = Make<UILabel>("New", m.CombatIconOn[i].transform);
            m.CombatIconOff[i] = Make("CombatOff", m.CombatIconBack[i].transform);
        }
        Transform w = m.LoadLevelWindow.transform;
        m.WindowLoadLevelLab = Make<UILabel>("LoadLevel", w);
        m.WindowUnlockLevelLab = Make<UILabel>("UnlockLevel", w);
        m.WindowModelLab = Make<UILabel>("Model", w);
        // The Fight button's LoadScreen keeps its default LevelName "Level", so its LoadGameScreen
        // goes through the Loading scene into the battle scene.
        m.WindowFightGa = Make<LoadScreen>("Fight", w).gameObject;
        m.WindowLevelChaGa = Make("LevelCha", w);
        m.SenYuExplainGa = Make("SenYuExplain", w);

        EngineHost.RunFrame(0.02f);
        return town;
    }

    // Goods_X: a bag tile, with its icon, its quality background and the worn mark "FixOut".
    static GameObject GoodsPrefab()
    {
        // Every bag tile carries an Equip and a KnapsackGoodsShowUI, and its worn mark starts
        // hidden until the UI shows it.
        GameObject prefab = EngineHost.MakePrefab("Goods_X");
        prefab.AddComponent<Equip>();
        KnapsackGoodsShowUI show = prefab.AddComponent<KnapsackGoodsShowUI>();
        show.Back = Make<UISprite>("Back", prefab.transform);
        show.Icon = Make<UISprite>("Icon", prefab.transform);
        show.FixOut = Make<UISprite>("FixOut", prefab.transform);
        show.FixOut.gameObject.SetActive(false);
        return prefab;
    }

    // Shop_x: a shop tile; ShopGoodsCreate adds its Equip.
    static GameObject ShopPrefab()
    {
        GameObject prefab = EngineHost.MakePrefab("Shop_x");
        ShopGoodsShowUI show = prefab.AddComponent<ShopGoodsShowUI>();
        show.Icon = Make<UISprite>("Icon", prefab.transform);
        show.Lv = Make<UILabel>("Lv", prefab.transform);
        show.Gold = Make<UILabel>("Gold", prefab.transform);
        show.Name = Make<UILabel>("Name", prefab.transform);
        return prefab;
    }

    /// <summary>
    /// Returns the GameObject rather than the UIGrid, because the bag and shop grid fields hold
    /// GameObjects and Program walks their transform children.
    /// </summary>
    static GameObject Grid(string name, Transform parent)
    {
        return Make<UIGrid>(name, parent).gameObject;
    }

    /// <summary>
    /// Makes an empty object with the given name under the given parent. The fit-out slot markers
    /// are made this way.
    /// </summary>
    public static GameObject Make(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Adds component T to a new child and returns that component; callers take .gameObject or
    /// .transform from it when they need the object.
    /// </summary>
    public static T Make<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }
}
