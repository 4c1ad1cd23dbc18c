/*
 * Runs the reward card flip after a stage is cleared. PassLevel saves progress to the same
 * PlayerPrefs keys the map reads, then arms a slow-motion phase. Update then slows Time.timeScale,
 * waits out a delay, shows the card panel and counts down. When the count ends, Update flips
 * common card 1 if none was picked and swaps the panel for the return-to-town button. Common cards
 * grant gold or an equip for free; advanced cards charge gold and give better odds.
 */
using UnityEngine;
using System.Collections;

public class PassLevelControlUI : MonoBehaviour {

    public GameObject FanPaiGa;             //翻牌游戏物体
    public GameObject BoxCollideShadeCommon; //用以保证普通翻牌时不可翻牌的颜色游戏物体（只能翻出一张牌）
    public GameObject BoxCollideShadeAdvanced;  //用以保证高级翻牌只能翻出一张牌的游戏物体
    public GameObject ReturnTownGa;            //返回城镇游戏物体
    
    public UIPlayTween DefaultCommonPai;        //默选择的牌

    public UISprite[] CommonGoodsIcon;  //展示的物品图标
    public UISprite[] AdvancedGoodsIcon;
    public UILabel[] CommonGoodsName;    //展示的物品的名称
    public UILabel[] AdvancedGoodsName;
    public UILabel[] AdvancedGoldLab;    //高级翻牌所需的金币消费

    /// <summary>
    /// Applied to Time.timeScale while atSlowSpeedTimeS is positive.
    /// </summary>
    public float TimeScale = 0.2f;      //全局放慢倍速

    public UILabel SurplusTimeLabel;   //剩余时间
    public float FanPaiDelayTime;      //翻牌延时时间  
    public float SurplusTime;          //剩余时间
    public float SlowSpeedTimeS;       //减速时间

    ScreenDataControl myScreenData;

    int FanPanCommonIndex;   //普通翻牌的序列
    int FanPanAdvancedIndex;  //高级翻牌的序列

    CharacterKnapsack myKnapsack;
    CharacterProperty myC_property;

    /// <summary>
    /// Live countdowns: PassLevel copies the slow and delay durations in, and Update copies
    /// SurplusTime in when the panel opens.
    /// </summary>
    float atSurplusTime;  //剩余时间指针
    float atSlowSpeedTimeS; //减速时间指针
    float atFanPaiDelayTime;  //翻牌延迟时间指针
    bool isFanPai;        //是否进入翻牌状态
    /// <summary>
    /// Set by FanPaiCommon so the timeout does not auto-flip a second common card.
    /// </summary>
    bool isCommonFanPai;  //是否已翻过普通牌

	// Use this for initialization
	void Start () {
        myScreenData = GameObject.Find("_InitCharacter").GetComponent<ScreenDataControl>();
        myKnapsack = GameObject.Find("_InitCharacter").GetComponent<CharacterKnapsack>();
        myC_property = GameObject.Find("_InitCharacter").GetComponent<CharacterProperty>();

        FanPaiGa.SetActive(false);
        ReturnTownGa.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
        if (atSurplusTime > 0) {
            // The label truncates to whole seconds, e.g. 2.7 shows as 2S.
            SurplusTimeLabel.text = "剩余时间：" + ((int)atSurplusTime).ToString() + "S";
            atSurplusTime -= Time.deltaTime;
            //倒计时完成，发牌
            if (atSurplusTime <= 0) {
                // Auto-picks common card 1, with its flip tween, when the player chose none.
                if (!isCommonFanPai) {
                    DefaultCommonPai.Play(true);
                    Common1();
                }
                // The panels swap after 1.2 s so the closing tween started on the next line can
                // play.
                StartCoroutine(WaitSetActive(1.2f, FanPaiGa, false));
                StartCoroutine(WaitSetActive(1.2f, ReturnTownGa, true));
                FanPaiGa.GetComponent<UIPlayTween>().Play(false);
            }
        }

        // Time.deltaTime is scaled, so at TimeScale 0.2 a SlowSpeedTimeS of 1 lasts about 5 real
        // seconds.
        if (atSlowSpeedTimeS > 0) {
            Time.timeScale = TimeScale;
            atSlowSpeedTimeS -= Time.deltaTime;
        }
        // Once the slowdown has run out (or was zero) the flip delay runs and time goes back to 1.
        if (atSlowSpeedTimeS <= 0 && isFanPai) {
            if (atFanPaiDelayTime > 0) {
                atFanPaiDelayTime -= Time.deltaTime;
            }
            // When the delay ends the countdown starts and the panel opens; clearing isFanPai
            // makes this a single pass.
            if (atFanPaiDelayTime <= 0) {  
                atSurplusTime = SurplusTime;
                isFanPai = false;
                FanPaiGa.SetActive(true);
            }
            // Set on every frame of the delay as well, so normal speed returns as soon as the slow
            // phase ends.
            Time.timeScale = 1;
        }
	}

    /// <summary>
    /// 用于判断是否通关当前大关卡与小关卡，并且保存数据
    /// </summary>
    public void PassLevel() {
        for (int i = 0; i < AdvancedGoldLab.Length; i++) {
            // Advanced card price, the same formula FanPaiAdvanced charges, e.g. level 10 shows
            // 1700.
            AdvancedGoldLab[i].text = "消费" + (myC_property.C_property.Level * 150+200).ToString() + "金币";
        }
        // Saved progress as it was before this stage; the three checks below compare the finished
        // stage against it.
        int nowBigLevel = PlayerPrefs.GetInt("PassBigLevel", 1);
        int nowLittleLevel = PlayerPrefs.GetInt("PassLittleLevel", 0);

        // Reaching a later big level stores it together with the stage just finished.
        if (myScreenData.atBigLevelIndex > nowBigLevel) {
            PlayerPrefs.SetInt("PassBigLevel", myScreenData.atBigLevelIndex);
            PlayerPrefs.SetInt("PassLittleLevel", myScreenData.atLittleLevelIndex);
        }

        // Same big level with a further stage: only the stage count advances.
        if (myScreenData.atBigLevelIndex == nowBigLevel && myScreenData.atLittleLevelIndex > nowLittleLevel) {
            PlayerPrefs.SetInt("PassLittleLevel", myScreenData.atLittleLevelIndex);
        }

        // Clearing the last stage of the frontier big level moves on to the next big level with no
        // stages cleared, unless it is the final one, e.g. big level 2 of 3 with 5 stages, stage 5
        // cleared, saves 3 and 0.
        if (myScreenData.atBigLevelIndex == nowBigLevel && myScreenData.atLittleLevelIndex ==
            myScreenData.RetuenLittleSize(nowBigLevel) && myScreenData.atBigLevelIndex != myScreenData.MaxPassBigLevelSize) {
            PlayerPrefs.SetInt("PassBigLevel", myScreenData.atBigLevelIndex + 1);
            PlayerPrefs.SetInt("PassLittleLevel", 0);
        }
        // Arms Update: slow motion first, then the flip delay, then the card panel.
        isFanPai = true;
        atSlowSpeedTimeS = SlowSpeedTimeS;
        atFanPaiDelayTime = FanPaiDelayTime;
    }

    /*
     * 选择普通牌按钮方法
     */
    public void Common1() {
        // Card indices are 0-based into the common icon and name arrays.
        FanPanCommonIndex = 0;
        FanPaiCommon();
    }
    public void Common2() {
        FanPanCommonIndex = 1;
        FanPaiCommon();
    }
    public void Common3() {
        FanPanCommonIndex = 2;
        FanPaiCommon();
    }
    public void Common4() {
        FanPanCommonIndex = 3;
        FanPaiCommon();
    }

    /*
     * 选择高级牌按钮方法
     */
    public void Advanced1() {
        FanPanAdvancedIndex = 0;
        FanPaiAdvanced();
    }
    public void Advanced2() {
        FanPanAdvancedIndex = 1;
        FanPaiAdvanced();
    }
    public void Advanced3() {
        FanPanAdvancedIndex = 2;
        FanPaiAdvanced();
    }
    public void Advanced4() {
        FanPanAdvancedIndex = 3;
        FanPaiAdvanced();
    }

    /// <summary>
    /// 普通翻牌，主要用于给玩家随机发放装备与金币
    /// </summary>
    void FanPaiCommon() {
        isCommonFanPai = true;
        // The shade blocks the remaining common cards so only one is flipped.
        BoxCollideShadeCommon.SetActive(true);
        int TempRandom = 0;   //探测数值，用来选择发放金币或道具
        // Integer Random.Range excludes the max, giving 1..49; 1..30 (30 of 49) pays gold and
        // 31..49 gives an equip.
        TempRandom = Random.Range(1, 50);
        if (TempRandom >= 1 && TempRandom <= (50 - 20)) {       //金币
            // Max is exclusive: at level 10 this pays 1000..1399.
            int TempGetGold = Random.Range(myC_property.C_property.Level * 80 + 200, myC_property.C_property.Level * 120 + 200);
            CommonGoodsIcon[FanPanCommonIndex].spriteName = "Gold";
            CommonGoodsName[FanPanCommonIndex].text = "金币" + TempGetGold.ToString();
            myC_property.AddGold(TempGetGold);
        } else {     //道具     
            Equip TempEquip = new Equip(); 
            // Uniform over the enum's count, cast from 0, so it relies on the values running from
            // 0 to count-1.
            EquipTypeEnum tempType = (EquipTypeEnum)Random.Range(0, System.Enum.GetValues(typeof(EquipTypeEnum)).Length);
            // Rounds the level down to a multiple of 5, e.g. 13 becomes 10 and 4 becomes 0.
            int TempLevel = myC_property.C_property.Level - myC_property.C_property.Level % 5;   
            //发放装备的品质总共有白，蓝，紫三种，设置概率为25：22：2
            EquipQualityEnum tempQuality = EquipQualityEnum.White;
            Color TempColor = Color.white;
            // Redrawn in 1..49: 25 white, 22 blue (26..47) and 2 purple (48, 49).
            TempRandom = Random.Range(1, 50);
            if (TempRandom >= 1 && TempRandom <= 25) {
                tempQuality = EquipQualityEnum.White;
            } else if (TempRandom >= 26 && TempRandom <= 47) {
                tempQuality = EquipQualityEnum.Blue;
            } else {
                tempQuality = EquipQualityEnum.PurPle;
            }
            TempEquip.InitEquip(tempType, TempLevel, tempQuality);
            switch (TempEquip.EquipQuality) {
                case EquipQualityEnum.White:
                    TempColor = new Color(1, 1, 1);
                    break;
                case EquipQualityEnum.Blue:
                    TempColor = new Color(0.19f, 0.39f, 1f);
                    break;
                case EquipQualityEnum.PurPle:
                    TempColor = new Color(0.58f, 0.24f, 1f);
                    break;
            }
            CommonGoodsIcon[FanPanCommonIndex].spriteName = TempEquip.EquipSpriteIconName;
            CommonGoodsName[FanPanCommonIndex].text = TempEquip.EquipName;
            CommonGoodsName[FanPanCommonIndex].color = TempColor;
            myKnapsack.AddEquip(TempEquip);
        }
    }
    /// <summary>
    /// 高级翻牌，与普通翻牌的相比，
    /// 1.要消费金币；
    /// 2.提供给玩家比普通翻牌更好的装备，主要体现在装备的品质更高；
    /// </summary>
    void FanPaiAdvanced() {
        // Same price that PassLevel writes into the advanced labels.
        int TempNeedGold = myC_property.C_property.Level * 150 + 200;
        // If SaveManager's relive value is below the price, the click does nothing and the card
        // stays face down.
        if (SaveManager.getInstance().relive < TempNeedGold) {
            return;
        }
        myC_property.ReduceGold(TempNeedGold);
        BoxCollideShadeAdvanced.SetActive(true);
        int TempRandom = 0;   //探测数值，用来选择发放金币或道具
        // 1..20 (20 of 49) pays gold and 21..49 gives an equip, so equips are likelier than on
        // common cards.
        TempRandom = Random.Range(1, 50);
        if (TempRandom >= 1 && TempRandom <= (50 - 30)) {       //金币
            // At level 10 this pays 1200..1699.
            int TempGetGold = Random.Range(myC_property.C_property.Level * 100 + 200, myC_property.C_property.Level * 150 + 200);
            AdvancedGoodsIcon[FanPanAdvancedIndex].spriteName = "Gold";
            AdvancedGoodsName[FanPanAdvancedIndex].text = "金币" + TempGetGold.ToString();
            myC_property.AddGold(TempGetGold);
        } else {     //道具
            Equip TempEquip = new Equip();
            EquipTypeEnum tempType = (EquipTypeEnum)Random.Range(0, System.Enum.GetValues(typeof(EquipTypeEnum)).Length);
            int TempLevel = myC_property.C_property.Level - myC_property.C_property.Level % 5;
            //发放装备的品质总共有白，蓝，紫三种，设置概率为20：23：6
            EquipQualityEnum tempQuality = EquipQualityEnum.White;
            Color TempColor = Color.white;
            // 1..49: 20 white, 23 blue (21..43) and 6 purple (44..49).
            TempRandom = Random.Range(1, 50);
            if (TempRandom >= 1 && TempRandom <= 20) {
                tempQuality = EquipQualityEnum.White;
            } else if (TempRandom >= 21 && TempRandom <= 20+23) {
                tempQuality = EquipQualityEnum.Blue;
            } else {
                tempQuality = EquipQualityEnum.PurPle;
            }
            // If InitEquip throws, the message is logged and the equip is still shown and added as
            // it stands.
            try {
                TempEquip.InitEquip(tempType, TempLevel, tempQuality);
            } catch (System.Exception e) {
                Debug.LogError(string.Empty + e.Message);
            }
            switch (TempEquip.EquipQuality) {
                case EquipQualityEnum.White:
                    TempColor = new Color(1, 1, 1);
                    break;
                case EquipQualityEnum.Blue:
                    TempColor = new Color(0.19f, 0.39f, 1f);
                    break;
                case EquipQualityEnum.PurPle:
                    TempColor = new Color(0.58f, 0.24f, 1f);
                    break;
            }

            AdvancedGoodsIcon[FanPanAdvancedIndex].spriteName = TempEquip.EquipSpriteIconName;
            AdvancedGoodsName[FanPanAdvancedIndex].text = TempEquip.EquipName;
            AdvancedGoodsName[FanPanAdvancedIndex].color = TempColor;
            myKnapsack.AddEquip(TempEquip);
        }
    }

    /// <summary>
    /// Waits in scaled time, then sets the object's active state.
    /// </summary>
    IEnumerator WaitSetActive(float waitTime, GameObject ga, bool state) {
        yield return new WaitForSeconds(waitTime);
        ga.SetActive(state);
    }

}
