/*
 * Drives the main menu's GUIGameManager with button presses. BuildMenu assembles the camera,
 * panels, text meshes and rank prefab the manager uses, and Press hands ButtonUp a new object
 * named like the button. The tests cover new game, continue, the rank list, help, music, the
 * recharge shop with billing off and on, and the back and exit dialogs. Results are read from
 * SaveManager, panel visibility, Layer, the loaded scene name and EngineHost.QuitRequested.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    GUIGameManager menu;

    // The main menu scene: GUIGameManager on "Main Camera" with its panels and buttons.
    void BuildMenu()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        menu = camera.AddComponent<GUIGameManager>();
        menu.bg_music = camera.AddComponent<AudioSource>();
        menu.showMianMenu = new GameObject("MainMenu");
        // Dialog panels start inactive, and the tests check which one a press turns on.
        menu.showBackMainMenu = Hidden("BackMainMenu");
        menu.showExitGame = Hidden("ExitGame_Window");
        menu.showHelp = Hidden("Help");
        menu.showRank = Hidden("Rank");
        TownScene.Make("showRankItem", menu.showRank.transform);
        menu.showShopMenu = Hidden("Shop");
        menu.showTiShiSys = Hidden("TiShi");
        menu.showLonding = new GameObject("Londing");
        // The music button's sprite names are what MusicFollowsThePhoneAndTheButton reads back.
        menu.butt_Music = TownScene.Make<SpriteRenderer>("butt_Music_Sprite", null).gameObject;
        menu.butMusicSprite = new Sprite[] { new Sprite(), new Sprite() };
        menu.butMusicSprite[0].name = "music_on";
        menu.butMusicSprite[1].name = "music_off";
        // Four shop slots, each with name, gold and dr text meshes. Page 4 shows only two of them.
        menu.shopItem = new GameObject[4];
        menu.shop_name = new TextMesh[4];
        menu.shop_gold = new TextMesh[4];
        menu.shop_dr = new TextMesh[4];
        for (int i = 0; i < 4; i++)
        {
            menu.shopItem[i] = TownScene.Make("Item" + i, menu.showShopMenu.transform);
            menu.shop_name[i] = TownScene.Make<TextMesh>("name", menu.shopItem[i].transform);
            menu.shop_gold[i] = TownScene.Make<TextMesh>("gold", menu.shopItem[i].transform);
            menu.shop_dr[i] = TownScene.Make<TextMesh>("dr", menu.shopItem[i].transform);
        }
        menu.shop_relive = TownScene.Make<TextMesh>("relive", menu.showShopMenu.transform);
        menu.shoppage = TownScene.Make<TextMesh>("page", menu.showShopMenu.transform);
        menu.tishi_dir = TownScene.Make<TextMesh>("dir", menu.showTiShiSys.transform);
        menu.dir_help = TownScene.Make<TextMesh>("dir_help", menu.showHelp.transform);
        menu.showRankObj = EngineHost.MakePrefab("RankItem");
        // Each rank row part keeps its text in a child, which the rank test finds with
        // GetComponentInChildren.
        foreach (string part in new[] { "name", "sc", "time" })
        {
            TownScene.Make<TextMesh>("text", TownScene.Make(part, menu.showRankObj.transform).transform);
        }
        Frame();
    }

    static GameObject Hidden(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    void Press(string button)
    {
        // Each press passes a new object, so the manager can only tell buttons apart by name.
        menu.ButtonUp(new GameObject(button));
    }

    [Fact]
    public void NewGameResetsAndLoadsCharacterSelectThroughLoading()
    {
        SaveManager.getInstance().relive = 700;
        SaveManager.getInstance().saveRelive();
        BuildMenu();
        // StartGame must reset score 99 and live 1 to 0 and 3, while the saved 700 gold stays.
        SaveManager.getInstance().score = 99;
        SaveManager.getInstance().live = 1;
        Press("StartGame");
        Assert.Equal(3, SaveManager.getInstance().live);
        Assert.Equal(0, SaveManager.getInstance().score);
        Assert.Equal("Level1", SaveManager.getInstance().Level);
        Assert.Equal(700, SaveManager.getInstance().relive);
        Assert.True(menu.showLonding.activeSelf);
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Equal("CharacterSelect", LoadingStr.LoadingName);

        // Builds the Loading scene's objects. One frame loads CharacterSelect. The spinner turns
        // −2° a frame, so 180 frames make −360°, which reads as 0.
        GameObject loading = new GameObject("Loading");
        Londing spinner = loading.AddComponent<Londing>();
        loading.AddComponent<LoadingControl>();
        Frame();
        Assert.Equal("CharacterSelect", Application.loadedLevelName);
        Assert.Equal(-2, spinner.transform.localEulerAngles.z);
        Frame(179);
        Assert.Equal(0, spinner.transform.localEulerAngles.z);
    }

    [Fact]
    public void ContinueLoadsTheSavedGame()
    {
        SaveManager save = SaveManager.getInstance();
        save.live = 2; save.relive = 1500; save.score = 40; save.Level = "Level3";
        save.saveLive(); save.saveRelive(); save.saveScore(); save.saveLevel();
        // Zeroes the values in memory, so the asserts prove that Continue read them back from the
        // saved prefs.
        save.live = 0; save.relive = 0; save.score = 0;
        BuildMenu();
        Press("ContinueGame");
        Assert.Equal(2, save.live);
        Assert.Equal(1500, save.relive);
        Assert.Equal(40, save.score);
        Assert.Equal("Level3", Application.loadedLevelName);

        // A blank saved level name makes Continue fall back to Level1. Layer is reset so the press
        // is handled from the main menu again.
        PlayerPrefs.SetString("xiaoniaodazuozhanDataLevel", " ");
        menu.Layer = 0;
        Press("ContinueGame");
        Assert.Equal("Level1", Application.loadedLevelName);
    }

    [Fact]
    public void RankListShowsTheSevenBestScoresAndClears()
    {
        // Nine scores are saved, but only the seven highest show: 90 first and 30 last, with row
        // names numbered from X1.
        foreach (int score in new[] { 30, 90, 10, 70, 50, 80, 20, 60, 40 })
        {
            SaveManager.getInstance().saveSCData(score.ToString(), "Level2");
        }
        BuildMenu();
        Press("RankGame");
        Assert.True(menu.showRank.activeSelf);
        Assert.False(menu.showMianMenu.activeSelf);
        GameObject items = menu.showRank.transform.FindChild("showRankItem").gameObject;
        Assert.Equal(7, ChildCount(items));
        Assert.Equal("90", Child(items, 0).transform.FindChild("sc").GetComponentInChildren<TextMesh>().text);
        Assert.Equal("30", Child(items, 6).transform.FindChild("sc").GetComponentInChildren<TextMesh>().text);
        Assert.Equal("记录X1", Child(items, 0).transform.FindChild("name").GetComponentInChildren<TextMesh>().text);

        // Destroyed rows disappear only after a frame, so Frame runs before counting.
        Press("rankBack");
        Frame();
        Assert.Equal(0, ChildCount(items));
        Assert.True(menu.showMianMenu.activeSelf);
        Assert.Equal(0, menu.Layer);
    }

    [Fact]
    public void HelpOpensAndCloses()
    {
        BuildMenu();
        Press("HelpGame");
        Assert.True(menu.showHelp.activeSelf);
        Assert.False(menu.showMianMenu.activeSelf);
        Assert.Contains("武侠", menu.dir_help.text);
        Press("but_help_ok");
        Assert.False(menu.showHelp.activeSelf);
        Assert.True(menu.showMianMenu.activeSelf);
        Assert.Equal(0, menu.Layer);
    }

    [Fact]
    public void MusicFollowsThePhoneAndTheButton()
    {
        BuildMenu();
        SpriteRenderer render = menu.butt_Music.GetComponent<SpriteRenderer>();
        // Sound starts on, so the button shows music_on and the background music plays.
        Assert.True(SaveManager.getInstance().audioEnabled);
        Assert.Equal("music_on", render.sprite.name);
        Assert.True(menu.bg_music.isPlaying);

        Press("butt_Music");
        Assert.False(SaveManager.getInstance().audioEnabled);
        Assert.Equal("music_off", render.sprite.name);
        Assert.False(menu.bg_music.isPlaying);

        // An OpenMusic added to another object stops its source while sound is off. After the
        // button turns sound on again, a new one plays the source.
        GameObject player = new GameObject("Music");
        AudioSource source = player.AddComponent<AudioSource>();
        source.Play();
        player.AddComponent<OpenMusic>();
        Frame();
        Assert.False(source.isPlaying);
        Press("butt_Music");
        player.AddComponent<OpenMusic>();
        Frame();
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void RechargeShopPagesAndBillsThroughTheSdk()
    {
        SaveManager.getInstance().relive = 50;
        SaveManager.getInstance().saveRelive();
        BuildMenu();
        Press("ShopGame");
        Assert.True(menu.showShopMenu.activeSelf);
        // 50 gold and page 1 of 4.
        Assert.Equal("购买金币:50", menu.shop_relive.text);
        Assert.Equal("1/4", menu.shoppage.text);
        Assert.Equal("金币100", menu.shop_name[0].text);

        // Paging up from page 1 wraps to page 4, which holds two items. Paging down from 4 wraps
        // to 1, and down again reaches page 2.
        Press("shopPageUp");
        Assert.Equal("4/4", menu.shoppage.text);
        Assert.Equal("金币32300", menu.shop_name[0].text);
        Assert.True(menu.shopItem[1].activeSelf);
        Assert.False(menu.shopItem[2].activeSelf);
        Press("shopPageDown");
        Assert.Equal("1/4", menu.shoppage.text);
        Press("shopPageDown");
        Assert.Equal("金币6300", menu.shop_name[0].text);
        Press("shopPageUp");

        // With billing off, the 1100 purchase fails and gold stays at 50. The tip's OK returns
        // Layer to 3, the shop.
        Press("shopItem1");
        Assert.Equal("购买金币1100道具失败！", menu.tishi_dir.text);
        Assert.True(menu.showTiShiSys.activeSelf);
        Assert.Equal(50, SaveManager.getInstance().getRelive());
        Press("but_ok_sys");
        Assert.Equal(3, menu.Layer);

        // With billing on, item 0 adds 100 gold and updates the shop label.
        CmBillingAndroid.Instance.SetPaysForTest(true);
        Press("shopItem0");
        Assert.Equal("购买金币100道具成功！", menu.tishi_dir.text);
        Assert.Equal(150, SaveManager.getInstance().getRelive());
        Assert.Equal("购买金币:150", menu.shop_relive.text);
    }

    [Fact]
    public void DialogsAskCancelSaveAndExitAndCoverTheMenu()
    {
        BuildMenu();
        SaveManager.getInstance().live = 2;
        SaveManager.getInstance().relive = 321;
        SaveManager.getInstance().score = 12;
        SaveManager.getInstance().Level = "Level2";
        // While the back-to-menu dialog is open, StartGame and ExitGame are ignored: no loading
        // target is set and no quit is requested.
        Press("MainGameBack");
        Assert.True(menu.showBackMainMenu.activeSelf);
        Press("StartGame");
        Press("ExitGame");
        Assert.Null(LoadingStr.LoadingName);
        Assert.False(EngineHost.QuitRequested);

        Press("but_BackMainMenu_back");
        Assert.False(menu.showBackMainMenu.activeSelf);
        Assert.Equal(0, menu.Layer);
        Press("MainGameBack");
        // Confirming shows the main menu and saves the in-memory values, which the get methods
        // then read back.
        Press("but_BackMainMenu_ok");
        Assert.True(menu.showMianMenu.activeSelf);
        Assert.Equal(2, SaveManager.getInstance().getLive());
        Assert.Equal(321, SaveManager.getInstance().getRelive());
        Assert.Equal(12, SaveManager.getInstance().getScore());
        Assert.Equal("Level2", SaveManager.getInstance().getLevel());

        // With a tip shown at Layer 20, its back button hides it and restores Layer from
        // TempLayer.
        menu.showTiShiSys.SetActive(true);
        menu.Layer = 20;
        menu.TempLayer = 3;
        Press("tishi_Back_sys");
        Assert.False(menu.showTiShiSys.activeSelf);
        Assert.Equal(3, menu.Layer);

        menu.Layer = 0;
        Press("MoreGame");
        // The exit dialog's back button hides it without quitting. ExitGame from the main menu
        // requests quit, and on a freshly built menu the dialog's OK leaves quit requested too.
        menu.showExitGame.SetActive(true);
        Press("but_ExitGame_back");
        Assert.False(menu.showExitGame.activeSelf);
        Assert.False(EngineHost.QuitRequested);
        Press("ExitGame");
        Assert.True(EngineHost.QuitRequested);
        EngineHost.NewScene();
        BuildMenu();
        Press("but_ExitGame_ok");
        Assert.True(EngineHost.QuitRequested);
    }
}
