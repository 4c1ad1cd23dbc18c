// Builds, in the engine's place, the objects of the battle scene "Level" as the scripts look them
// up or are handed them, and the monsters' art; "_InitCharacter" is kept from the scene before.
using UnityEngine;

/// <summary>
/// Holds the battle components that Program reads after Build: the boss bar, the pass-level UI, the
/// monster spawner and the info list.
/// </summary>
public class BattleScene
{
    public BossHPBarControl BossBar;
    public PassLevelControlUI PassLevel;
    public EnemyCreate Spawner;
    public InfoControl Info;

    /// <summary>The monsters' models at their Resources paths, as ScreenDataControl names them.</summary>
    public static void AddEnemyArt()
    {
        // One HP bar prefab and one floating-text prefab are made once, and the HPTextControl of
        // every monster model below gets the same pair.
        GameObject barPrefab = EngineHost.MakePrefab("HPBar");
        HPBarUI barUI = barPrefab.AddComponent<HPBarUI>();
        barUI.bar = Bar("Bar", barPrefab.transform);
        barUI.barBack = Bar("BarBack", barPrefab.transform);
        barUI.LaName = TownScene.Make<UILabel>("Name", barPrefab.transform);
        GameObject textPrefab = TextPrefab();
        // teams and sizes are parallel arrays, where sizes[t] is the model count of team t. That
        // gives 7 + 5 + 12 = 24 models, made as MicroMonsters0 to MicroMonsters6, Skeleton0 to
        // Skeleton4 and MonsterBaseTeam0 to MonsterBaseTeam11.
        string[] teams = { "MicroMonsters", "Skeleton", "MonsterBaseTeam" };
        int[] sizes = { 7, 5, 12 };
        for (int t = 0; t < teams.Length; t++)
        {
            for (int i = 0; i < sizes[t]; i++)
            {
                GameObject model = EngineHost.MakePrefab(teams[t] + i);
                // EnemyCreate calls InitProperty on the EnemyProperty of each copy it
                // instantiates, and EnemyAttackControl.Death reads it, so the component must
                // already be on the model.
                model.AddComponent<EnemyProperty>();
                model.AddComponent<EnemyAI>();
                model.AddComponent<EnemyAttackControl>();
                HPTextControl text = TownScene.Make<HPTextControl>("HPText", model.transform);
                text.HDBarGa = barPrefab;
                text.HDTextGa = textPrefab;
                // CreatePosi is an empty child named Head under the model itself.
                text.CreatePosi = TownScene.Make("Head", model.transform).transform;
                // The asset path joins "Enemy/", the team folder and the model's name, so each
                // team's models sit in their own folder.
                EngineHost.AddAsset("Enemy/" + teams[t] + "/" + model.name, model);
            }
        }
    }

    /// <summary>The floating text over a head.</summary>
    public static GameObject TextPrefab()
    {
        GameObject prefab = EngineHost.MakePrefab("HDText");
        prefab.AddComponent<HPTextUI>().label = TownScene.Make<UILabel>("Label", prefab.transform);
        return prefab;
    }

    /// <summary>The Loading scene the engine loads in between: its frame loads LoadingStr.LoadingName.</summary>
    public static void Loading()
    {
        // The fresh scene holds only the Loading object. LoadingControl's Start then loads
        // LoadingStr.LoadingName, which LoadScreen.LoadGameScreen set before this call.
        EngineHost.NewScene();
        GameObject loading = new GameObject("Loading");
        loading.AddComponent<Londing>();
        loading.AddComponent<LoadingControl>();
        EngineHost.RunFrame(0.02f);
    }

    public static BattleScene Build()
    {
        Application.LoadLevelAsync("Level");
        BattleScene battle = new BattleScene();
        // The chained assignment stores the new BossHPBarControl in the returned BattleScene and
        // in the local that the following lines use to wire its children.
        BossHPBarControl bossBar = battle.BossBar = new GameObject("BossHPUI").AddComponent<BossHPBarControl>();
        Transform b = bossBar.transform;
        bossBar.ShowGa = TownScene.Make("Show", b);
        bossBar.BarColorList = new Color[] { Color.red, Color.green, Color.white, new Color(0, 0, 1) };
        bossBar.HPBar = Bar("HPBar", b);
        bossBar.HPBarBack = Bar("HPBarBack", b);
        bossBar.HPBarBackShade = Bar("HPBarBackShade", b);
        bossBar.HPBackSprite = TownScene.Make<UISprite>("HPBack", b);
        bossBar.HPBackSpriteShade = TownScene.Make<UISprite>("HPBackShade", b);
        bossBar.HPLabel = TownScene.Make<UILabel>("HPLabel", b);
        bossBar.BossName = TownScene.Make<UILabel>("BossName", b);

        // EnemyAttackControl.Death looks up the object named "ControlScript" to reach this
        // PassLevelControlUI when a boss dies, so the name must stay as it is.
        PassLevelControlUI passLevel = battle.PassLevel = new GameObject("ControlScript").AddComponent<PassLevelControlUI>();
        Transform p = passLevel.transform;
        passLevel.FanPaiGa = TownScene.Make<UIPlayTween>("FanPai", p).gameObject;
        passLevel.BoxCollideShadeCommon = TownScene.Make("ShadeCommon", p);
        passLevel.BoxCollideShadeAdvanced = TownScene.Make("ShadeAdvanced", p);
        passLevel.BoxCollideShadeCommon.SetActive(false);
        passLevel.BoxCollideShadeAdvanced.SetActive(false);
        passLevel.ReturnTownGa = TownScene.Make<LoadScreen>("ReturnTown", p).gameObject;
        // LoadScreen defaults to "Level". Setting this button to "GamePrepare" makes
        // LoadGameScreen route through the Loading scene back to the town.
        passLevel.ReturnTownGa.GetComponent<LoadScreen>().LevelName = "GamePrepare";
        passLevel.DefaultCommonPai = TownScene.Make<UIPlayTween>("Common1", p);
        // All five arrays have length 4, and the loop below fills indices 0 to 3, so the array
        // sizes and the loop bound must stay equal.
        passLevel.CommonGoodsIcon = new UISprite[4];
        passLevel.AdvancedGoodsIcon = new UISprite[4];
        passLevel.CommonGoodsName = new UILabel[4];
        passLevel.AdvancedGoodsName = new UILabel[4];
        passLevel.AdvancedGoldLab = new UILabel[4];
        for (int i = 0; i < 4; i++)
        {
            // The four entries of each array share one child name and are told apart only by their
            // index.
            passLevel.CommonGoodsIcon[i] = TownScene.Make<UISprite>("CommonIcon", p);
            passLevel.AdvancedGoodsIcon[i] = TownScene.Make<UISprite>("AdvancedIcon", p);
            passLevel.CommonGoodsName[i] = TownScene.Make<UILabel>("CommonName", p);
            passLevel.AdvancedGoodsName[i] = TownScene.Make<UILabel>("AdvancedName", p);
            passLevel.AdvancedGoldLab[i] = TownScene.Make<UILabel>("AdvancedGold", p);
        }
        passLevel.SurplusTimeLabel = TownScene.Make<UILabel>("SurplusTime", p);
        passLevel.FanPaiDelayTime = 1;
        passLevel.SurplusTime = 5;
        passLevel.SlowSpeedTimeS = 0.45f;

        battle.Info = new GameObject("Info").AddComponent<InfoControl>();
        battle.Info.textL = TownScene.Make<UITextList>("List", battle.Info.transform);
        // EnemyCreate's Start reads the stage from the ScreenDataControl on "_InitCharacter", so
        // that object must exist in the scene when the Start runs.
        battle.Spawner = new GameObject("EnemyCreate").AddComponent<EnemyCreate>();
        EngineHost.RunFrame(0.02f);
        return battle;
    }

    /// <summary>
    /// Makes a UIProgressBar under the given parent, with a child sprite named Foreground set as
    /// its foregroundWidget.
    /// </summary>
    static UIProgressBar Bar(string name, Transform parent)
    {
        UIProgressBar bar = TownScene.Make<UIProgressBar>(name, parent);
        bar.foregroundWidget = TownScene.Make<UISprite>("Foreground", bar.transform);
        return bar;
    }
}
