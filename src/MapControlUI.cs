/*
 * Drives the world-map level picker. Start finds the shared character object and opens the map
 * view. A big-level click fills the stage-icon grid, and a stage click opens the launch window.
 * LoadLevel then hands the chosen big level, stage and difficulty to ScreenDataControl and starts
 * the scene load. Progress comes from the PlayerPrefs keys PassBigLevel and PassLittleLevel, read
 * in OnClickCombatIcon. The click-index fields carry the selection from one handler to the next,
 * so a big level must be chosen before a stage.
 */
using UnityEngine;

public class MapControlUI : MonoBehaviour {

    //地图背景1
    public GameObject LevelBack1;
    //地图背景2
    public GameObject LevelBack2;

    //战斗选择界面
    public GameObject LoadLevelWindow;

    //每个模块
    public GameObject[] MapForms;

    //战斗图标ON
    public GameObject[] CombatIconOn;
    //新关卡标签
    public UILabel[] CombatNewLabel;
    //战斗图标OFF
    public GameObject[] CombatIconOff;
    //战斗图标背景
    public GameObject[] CombatIconBack;

    //限制等级
    public UILabel WindowLoadLevelLab;
    //解锁等级
    public UILabel WindowUnlockLevelLab;
    //模式
    public UILabel WindowModelLab;
    //出发
    public GameObject WindowFightGa;
    //拿一个升级
    public GameObject WindowLevelChaGa;
    //森狱入门券说明
    public GameObject SenYuExplainGa;

    //警告窗口
    public WarningWindowUI WarningWindow;

    /// <summary>
    /// 1-based frontier big level and the highest stage cleared in it (0 means none), reloaded from
    /// PlayerPrefs on each OnClickCombatIcon.
    /// </summary>
    int PassBigLevel;      //通关大关卡
    int PassLittleLevel;   //通关小关卡

    /// <summary>
    /// Kept between window openings; it starts at the enum's zero value and the rank buttons clamp
    /// it to Common..SenYu.
    /// </summary>
    ScreenRankEnum myRank;  //选择进去关卡的难度

    int atOnClickBigLevelIndex;    //点击时的关卡值
    int atOnClickLittleLevelIndex; //点击时的小关卡值

    ScreenDataControl myScreenData;
    CharacterProperty myC_property;
    CharacterKnapsack myKnapsack;

	// Use this for initialization
	void Start () {
        myScreenData = GameObject.Find("_InitCharacter").GetComponent<ScreenDataControl>();
        myC_property = GameObject.Find("_InitCharacter").GetComponent<CharacterProperty>();
        myKnapsack = GameObject.Find("_InitCharacter").GetComponent<CharacterKnapsack>();
        // Run once at start so the map opens on the big-level view with its unlocked blocks
        // already hidden.
        OnClickCombatIcon();
	}

    /// <summary>
    /// 点击时隐藏地图模块
    /// </summary>
    public void OnClickCombatIcon() {
        LevelBack1.SetActive(true);
        LevelBack2.SetActive(false);
        LoadLevelWindow.SetActive(false);

        // The defaults describe a fresh save: big level 1 with no stage cleared.
        PassBigLevel = PlayerPrefs.GetInt("PassBigLevel", 1);
        PassLittleLevel = PlayerPrefs.GetInt("PassLittleLevel", 0);

        // MapForms[i] covers big level i+1 and is hidden once the player's level reaches that big
        // level's first-stage unlock level; only big levels up to the frontier are checked, e.g.
        // PassBigLevel 3 tests MapForms[0..2].
        for (int i = 0; i < PassBigLevel; i++) {
            if (myC_property.C_property.Level >= myScreenData.RetuenLevelUnlockLevel(i + 1, 1)) {
                MapForms[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// 点击战斗大类型时
    /// </summary>
    public void OnClickBigLevelA() {
        // Each button fixes a 1-based big-level index before SelectLevel builds its stage grid.
        atOnClickBigLevelIndex = 1;
        SelectLevel();
    }
    public void OnClickBigLevelB() {
        atOnClickBigLevelIndex = 2;
        SelectLevel();
    }
    public void OnClickBigLevelC() {
        atOnClickBigLevelIndex = 3;
        SelectLevel();
    }
    public void OnClickBigLevelD() {
        atOnClickBigLevelIndex = 4;
        SelectLevel();
    }
    public void OnClickBigLevelE() {
        atOnClickBigLevelIndex = 5;
        SelectLevel();
    }
    public void OnClickBigLevelF() {
        atOnClickBigLevelIndex = 6;
        SelectLevel();
    }
    public void OnClickBigLevelG() {
        atOnClickBigLevelIndex = 7;
        SelectLevel();
    }

    //***************************************************

    /// <summary>
    /// 点击详细的战斗小类型时
    /// </summary>
    public void OnClickLittleLevelA() {
        // Stage indices are 1-based; UpdateLoadLevelWindowUI subtracts 1 to find the matching
        // icon.
        atOnClickLittleLevelIndex = 1;
        LoadLevelWindowPopup();
    }
    public void OnClickLittleLevelB() {
        atOnClickLittleLevelIndex = 2;
        LoadLevelWindowPopup();
    }
    public void OnClickLittleLevelC() {
        atOnClickLittleLevelIndex = 3;
        LoadLevelWindowPopup();
    }
    public void OnClickLittleLevelD() {
        atOnClickLittleLevelIndex = 4;
        LoadLevelWindowPopup();
    }
    public void OnClickLittleLevelE() {
        atOnClickLittleLevelIndex = 5;
        LoadLevelWindowPopup();
    }
    public void OnClickLittleLevelF() {
        atOnClickLittleLevelIndex = 6;
        LoadLevelWindowPopup();
    }
    public void OnClickLittleLevelG() {
        atOnClickLittleLevelIndex = 7;
        LoadLevelWindowPopup();
    }
    public void OnClickLittleLevelH() {
        atOnClickLittleLevelIndex = 8;
        LoadLevelWindowPopup();
    }
    public void OnClickLittleLevelI() {
        atOnClickLittleLevelIndex = 9;
        LoadLevelWindowPopup();
    }

    /// <summary>
    /// 增加难度
    /// </summary>
    public void UpRankLevel() {
        // Enum arithmetic steps one rank and the clamp holds it at SenYu; the window labels are
        // refreshed straight away.
        myRank += 1;
        if (myRank > ScreenRankEnum.SenYu) {
            myRank = ScreenRankEnum.SenYu;
        }
        UpdateLoadLevelWindowUI();
    }
    /// <summary>
    /// 减少难度
    /// </summary>
    public void DownRankLevel() {
        myRank -= 1;
        if (myRank < ScreenRankEnum.Common) {
            myRank = ScreenRankEnum.Common;
        }
        UpdateLoadLevelWindowUI();
    }

    /// <summary>
    /// 大类型选择
    /// </summary>
    void SelectLevel() {
        LevelBack1.SetActive(false);
        LevelBack2.SetActive(true);
        // Number of stages in the clicked big level; it bounds both loops below, so it must not
        // exceed the length of the icon arrays.
        int tempSize = myScreenData.RetuenLittleSize(atOnClickBigLevelIndex);
        //首先把所有图标进行隐藏
        for (int i = 0; i < CombatIconBack.Length; i++) {
            CombatIconOn[i].SetActive(false);
            CombatIconOff[i].SetActive(false);
            CombatIconBack[i].SetActive(false);
        }
        //当选择当前关卡，也就是没有通关
        if (atOnClickBigLevelIndex == PassBigLevel) {
            for (int i = 0; i < tempSize; i++) {
                // Once i reaches MaxPassLittleLevel no further icons, backgrounds included, are
                // laid out.
                if (i == myScreenData.MaxPassLittleLevel) {
                    break;
                }
                //当关卡小于最大值且所需等级小于玩家当前等级时
                if (i < (PassLittleLevel + 1) && myC_property.C_property.Level >= myScreenData.RetuenLevelUnlockLevel(atOnClickBigLevelIndex, i + 1)) {
                    CombatIconOn[i].SetActive(true);
                    //当为新关卡时的处理
                    CombatNewLabel[i].text = string.Empty;
                    // Combined with i < PassLittleLevel + 1 this picks only i == PassLittleLevel,
                    // the next uncleared stage, which gets the label and cyan tint.
                    if (i >= PassLittleLevel && PassBigLevel == atOnClickBigLevelIndex) {
                        CombatNewLabel[i].text = "新关卡";
                        CombatIconOn[i].GetComponent<UISprite>().color = new Color(0.3f, 1, 1);
                        CombatIconOn[i].GetComponent<UIButton>().defaultColor = new Color(0.3f, 1, 1);
                    }
                } else {
                    CombatIconOff[i].SetActive(true);
                }
                CombatIconBack[i].SetActive(true);
            }
        } else {
            // Other big levels gate only on player level; the tint is reset to white because the
            // same icons are reused after a frontier view.
            for (int i = 0; i < tempSize; i++) {
                if (myC_property.C_property.Level >= myScreenData.RetuenLevelUnlockLevel(atOnClickBigLevelIndex, i + 1)) {
                    CombatNewLabel[i].text = string.Empty;
                    CombatIconOn[i].GetComponent<UISprite>().color = new Color(1, 1, 1);
                    CombatIconOn[i].GetComponent<UIButton>().defaultColor = new Color(1, 1, 1);
                    CombatIconOn[i].SetActive(true);
                } else {
                    CombatIconOff[i].SetActive(true);
                }
                CombatIconBack[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// 更新战斗选择界面的UI信息
    /// </summary>
    void UpdateLoadLevelWindowUI() {
        // Shows the selection as big-stage, e.g. 2-5.
        WindowLoadLevelLab.text = atOnClickBigLevelIndex.ToString() + "-" + atOnClickLittleLevelIndex.ToString();
        WindowUnlockLevelLab.text = "解锁等级-" + myScreenData.RetuenLevelUnlockLevel(atOnClickBigLevelIndex, atOnClickLittleLevelIndex).ToString();
        switch (myRank) {
            case ScreenRankEnum.Common:
                WindowModelLab.text = "普通之战";
                break;
            case ScreenRankEnum.KuJing:
                WindowModelLab.text = "苦境之炽";
                break;
            case ScreenRankEnum.TianJiang:
                WindowModelLab.text = "天疆之兽";
                break;
            case ScreenRankEnum.SenYu:
                WindowModelLab.text = "森狱之炎";
                break;
        }
        if (myRank == ScreenRankEnum.SenYu) {
            SenYuExplainGa.SetActive(true);
        } else {
            SenYuExplainGa.SetActive(false);
        }
        // The fight button appears only if the player's level meets the unlock level and
        // SelectLevel enabled this stage's icon; a level shortfall shows the level-up hint
        // instead.
        if (myC_property.C_property.Level >= myScreenData.RetuenLevelUnlockLevel(atOnClickBigLevelIndex, atOnClickLittleLevelIndex)) {
            if (CombatIconOn[atOnClickLittleLevelIndex - 1].activeSelf) {
                WindowFightGa.SetActive(true);
            } else {
                WindowFightGa.SetActive(false);
            }
            WindowLevelChaGa.SetActive(false);
        } else {
            WindowFightGa.SetActive(false);
            WindowLevelChaGa.SetActive(true);
        }
    }

    /// <summary>
    /// 弹出关卡选择窗口
    /// </summary>
    void LoadLevelWindowPopup() {
        LoadLevelWindow.SetActive(true);
        UpdateLoadLevelWindowUI();
    }

    /// <summary>
    /// 隐藏关卡选择窗口
    /// </summary>
    public void LoadLevelWindowHide() {
        LoadLevelWindow.SetActive(false);
    }

    /// <summary>
    /// 确认关卡值，加载战斗场景
    /// </summary>
    public void LoadLevel() {
        // SenYu costs 5 tickets from the knapsack; with fewer, the warning shows and nothing
        // loads.
        if (myRank == ScreenRankEnum.SenYu) {
            if (myKnapsack.GetPropValue(PropEnum.Ticket) < 5) {
                WarningWindow.ShowWindow("警告", "森狱入场券不足！");
                return;
            }
            // Tickets are deducted before the level data is set and the scene starts loading.
            myKnapsack.SetProp(PropEnum.Ticket, myKnapsack.GetPropValue(PropEnum.Ticket) - 5);
        }
        // Hands over the chosen big level, stage and rank before the load is triggered through the
        // LoadScreen on the fight button.
        myScreenData.InitLevelProperty(atOnClickBigLevelIndex, atOnClickLittleLevelIndex, myRank);
        WindowFightGa.GetComponent<LoadScreen>().LoadGameScreen();
    }
}
