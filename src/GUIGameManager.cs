/*
 * Runs the main menu: start-up, music, the paid coin shop and the score rank list. Start
 * initialises the billing SDK once per process through a static flag, makes the audio setting
 * match the phone's, builds the static pay table and counts the shop pages. ButtonUp picks an
 * action by the name of the clicked object, and Layer gates it: each button acts only when Layer
 * is at or below its own threshold. Opening a dialog raises Layer so that lower buttons are
 * ignored, and TempLayer keeps the layer to return to. A tapped shop slot starts billing, and
 * OnBillingResult credits coins to SaveManager's relive and shows a notice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * GUI类,用于处理各种GUI事件
 * */
public class GUIGameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start to the instance that started most recently; it is null before any Start runs.
    /// </summary>
    public static GUIGameManager getInstance = null;

    /// <summary>
    /// Runs once for each scene load. The SDK block is guarded by a static flag, so later loads of
    /// the menu skip it and keep the audio setting already in memory.
    /// </summary>
    private void Start()
    {
        getInstance = this;
        // The loading overlay stays hidden until StartGame or ContinueGame shows it.
        showLonding.SetActive(false);
        // Layer 0 passes every threshold check in ButtonUp, so the whole main menu responds.
        TempLayer = Layer = (0);
        if (!isInitMobileSDK)
        {
            // Set to true before the SDK calls, so audio stays on if initialisation or the music
            // query throws.
            SaveManager.getInstance().audioEnabled = true;
            try
            {
                CmBillingAndroid.Instance.InitializeApp();
                //游戏的音乐标识和手机的音乐标识统一一下
                SaveManager.getInstance().audioEnabled = CmBillingAndroid.Instance.IsMusicEnabled();
            }
            catch (Exception e)
            {
            }
            // Set even when the SDK threw, so a failed initialisation is not retried while the
            // process lives.
            isInitMobileSDK = (true);
        }

        // The button sprite and the music both follow the audioEnabled value chosen above.
        setMusicSprite();
        startMusic();
        dir_help.text = ("<斩刃无双>是一款武侠题材的角色扮演游\n戏，没有延绵不绝的江湖恩怨情仇，有的\n只是一腔的热血，玩家需要挑选心仪的武\n器，与恶魔展开一场正面而又刺激的较量\n，称霸整个江湖。");

        // The static table is built only once. Each row is read as: [0] item name, [1] price text,
        // [2] description, [3] pay code that matches billing results, [6] coin amount credited on
        // success.
        if (paylistArray == null)
        {
            paylistArray = new string[][] {
				new string[]{ "金币100", "10点","可获得100个金币","001","0","pay_name_0","100"},
				new string[]{ "金币1100", "100点","可获得1100个金币","002","0","pay_name_0","1100"},
				new string[]{ "金币2400","200点","可获得2400个金币","003","0","pay_name_0","2400"},
				new string[]{ "金币5000","400点","可获得5000个金币","004","0","pay_name_0","5000"},
				new string[]{ "金币6300","500点","可获得6300个金币","005","0","pay_name_0","6300"},
				new string[]{ "金币7600","600点","可获得7600个金币","006","0","pay_name_0","7600"},
				new string[]{ "金币10200","800点","可获得10200个金币","007","0","pay_name_0","10200"},
				new string[]{ "金币11500","900点","可获得11500个金币","008","0","pay_name_0","11500"},
				new string[]{ "金币12800","1000点","可获得12800个金币","009","0","pay_name_0","12800"},
				new string[]{ "金币15400","1200点","可获得15400个金币","010","0","pay_name_0","15400"},
				new string[]{ "金币19300","1500点","可获得19300个金币","011","0","pay_name_0","19300"},
				new string[]{ "金币25800","2000点","可获得25800个金币","012","0","pay_name_0","25800"},
				new string[]{ "金币32300","2500点","可获得32300个金币","013","0","pay_name_0","32300"},
				new string[]{ "金币38800","3000点","可获得38800个金币","014","0","pay_name_0","38800"}

			};
        }
        pageIndex = 0;
        // This rounds the page count up, four items to a page. With 14 rows, 14 % 4 = 2, so
        // pageMax = 14 / 4 + 1 = 4.
        pageMax = paylistArray.Length % (4) == 0 ? paylistArray.Length /
                 (4) : paylistArray.Length / (4) + 1;
    }

    /// <summary>
    /// Current modal depth. Thresholds in ButtonUp: 0–1 main menu, 2 rank, 3 shop, 4 help, 18
    /// back-to-menu confirm, 19 exit confirm, 20 purchase notice, 100 loading, which blocks every
    /// button.
    /// </summary>
    public int Layer = 0;

    /// <summary>
    /// Holds the layer to restore when the back-to-menu confirm or the purchase notice closes.
    /// </summary>
    public int TempLayer = 0;
    public GameObject showBackMainMenu;
    public GameObject showExitGame;
    public GameObject showHelp;
    public GameObject showMianMenu;
    public GameObject showRank;
    public GameObject showShopMenu;
    public GameObject showTiShiSys;
    public GameObject butt_Music;
    /// <summary>
    /// showPlayItem indexes shopItem, shop_name, shop_gold and shop_dr at 0 to 3, so each of them
    /// needs at least four entries.
    /// </summary>
    public GameObject[] shopItem;
    /// <summary>
    /// Index 0 is shown while audio is enabled and index 1 while it is disabled.
    /// </summary>
    public Sprite[] butMusicSprite;
    public TextMesh text_sc;
    public TextMesh text_live;//暂时不用
    public TextMesh text_relive;
    public TextMesh text_level;
    public TextMesh shop_relive;
    public TextMesh tishi_dir;
    public TextMesh shoppage;
    public TextMesh[] shop_name;
    public TextMesh[] shop_gold;
    public TextMesh[] shop_dr;
    public TextMesh dir_help;
    public GameObject showLonding;// 暂时使用
    public AudioSource bg_music;
    public static bool isInitMobileSDK = false;//是否已经初始化,初始化后设为true.

    /// <summary>
    /// Does nothing when no music button is assigned.
    /// </summary>
    public void setMusicSprite()
    {
        if (butt_Music != null)
        {
            SpriteRenderer render = butt_Music.transform.gameObject.GetComponent<SpriteRenderer>();
            if (SaveManager.getInstance().audioEnabled)
            {
                render.sprite = butMusicSprite[0];
                render.sprite.name = butMusicSprite[0].name;
            }
            else
            {
                render.sprite = butMusicSprite[1];
                render.sprite.name = butMusicSprite[1].name;
            }
            render = null;
        }
    }

    /// <summary>
    /// Plays only when not already playing and pauses only when playing, so repeated calls do not
    /// restart the music.
    /// </summary>
    public void startMusic()
    {
        if (SaveManager.getInstance().audioEnabled)
        {
            if (!bg_music.isPlaying)
            {
                bg_music.Play();
            }

        }
        else
        {
            if (bg_music.isPlaying)
            {
                bg_music.Pause();
            }
        }
    }

    /// <summary>
    /// Pauses without changing audioEnabled, so a later startMusic call follows the stored setting
    /// again.
    /// </summary>
    public void pauseMusic()
    {
        if (bg_music.isPlaying)
        {
            bg_music.Pause();
        }
    }

    /// <summary>
    /// Template cloned for each rank row. It needs children named name, sc and time, each holding a
    /// TextMesh.
    /// </summary>
    public GameObject showRankObj;

    /// <summary>
    /// Null objects are ignored. A name that matches no branch falls through to the shop slot check
    /// at the end.
    /// </summary>
    public void ButtonUp(GameObject obj)
    {
        if (obj == null) return;
        string name = obj.name;

        if (name == "but_ok_sys")
        {
            // Threshold 20 lets the notice close from its own layer, then restores the layer saved
            // when it opened.
            if (Layer <= (20))
            {
                EnableDisable(showTiShiSys, false);
                Layer = TempLayer;
                TempLayer = 0;
            }
        }
        else if (name == "tishi_Back_sys")
        {
            if (Layer <= (20))
            {
                EnableDisable(showTiShiSys, false);
                Layer = TempLayer;
                TempLayer = 0;
            }
        }
        else if (name == "but_ExitGame_ok")
        {
            // Layer is reset after Quit because Application.Quit has no effect in the editor, and
            // the menu must stay usable there.
            if (Layer <= (19))
            {
                EnableDisable(showExitGame, false);
                Application.Quit();
                Layer = (0);
            }
        }
        else if (name == ("but_ExitGame_back"))
        {
            if (Layer <= (19))
            {
                EnableDisable(showExitGame, false);
                Layer = (0);
            }
        }
        else if (name == ("but_BackMainMenu_ok"))
        {
            // Saves lives, coins, score and level to PlayerPrefs before showing the main menu.
            // TempLayer is cleared because nothing is restored.
            if (Layer <= (18))
            {
                EnableDisable(showBackMainMenu, false);
                SaveManager.getInstance().saveLive();
                SaveManager.getInstance().saveRelive();
                SaveManager.getInstance().saveScore();
                SaveManager.getInstance().saveLevel();
                EnableDisable(showMianMenu, true);
                Layer = (0);
                TempLayer = 0;
            }
        }
        else if (name == ("but_BackMainMenu_back"))
        {
            if (Layer <= (18))
            {
                EnableDisable(showBackMainMenu, false);
                Layer = TempLayer;
                TempLayer = 0;
            }
        }
        else if (name == ("MainGameBack"))
        {
            // Only in-game layers up to 5 qualify. Raising Layer to 18 blocks them while the
            // confirm is open.
            if (Layer <= (5))
            {
                EnableDisable(showBackMainMenu, true);
                TempLayer = Layer;
                Layer = (18);
            }
        }
        else if (name == ("shopBack"))
        {
            if (Layer <= (3))
            {
                EnableDisable(showShopMenu, false);
                EnableDisable(showMianMenu, true);
                Layer = (0);
            }
        }
        else if (name == ("shopPageUp"))
        {
            if (Layer <= (3))
            {
                // Moving up from the first page wraps to the last: with 4 pages, index 0 becomes
                // 3.
                pageIndex--;
                if (pageIndex < 0)
                {
                    pageIndex = pageMax - 1;
                }
                showPlayItem();
            }
        }
        else if (name == ("shopPageDown"))
        {
            if (Layer <= (3))
            {
                // Moving down from the last page wraps to index 0.
                pageIndex++;
                if (pageIndex >= pageMax)
                {
                    pageIndex = 0;
                }
                showPlayItem();
            }
        }
        else if (name == ("but_help_ok"))
        {
            if (Layer <= (4))
            {
                EnableDisable(showMianMenu, true);
                EnableDisable(showHelp, false);
                Layer = (0);
            }
        }
        else if (name == ("rankBack"))
        {
            if (Layer <= (2))
            {
                // Rows are destroyed before the panel hides, so the next showRankList does not
                // stack duplicates.
                clearRankList();
                EnableDisable(showMianMenu, true);
                EnableDisable(showRank, false);
                Layer = (0);
            }
        }
        else if (name == ("StartGame"))
        {
            // A new run resets lives to liveMax, score to 0 and the level to Level1. Coins are
            // reloaded from PlayerPrefs. Layer 100 blocks all buttons while the Loading scene
            // loads and reads the target scene from LoadingStr.LoadingName.
            if (Layer <= (1))
            {
                SaveManager.getInstance().live = (SaveManager.getInstance().liveMax);
                SaveManager.getInstance().score = (0);
                SaveManager.getInstance().Level = ("Level1");
                SaveManager.getInstance().relive = (SaveManager.getInstance().getRelive());
                TempLayer = Layer;
                Layer = (100);
                showLonding.SetActive(true);
                LoadingStr.LoadingName = ("CharacterSelect");
                Application.LoadLevelAsync("Loading");
            }
        }
        else if (name == ("ContinueGame"))
        {
            // Restores the saved run and loads the level scene directly, not through the Loading
            // scene. A null or blank saved level, as on a first launch, falls back to Level1.
            if (Layer <= (1))
            {
                SaveManager.getInstance().live = (SaveManager.getInstance().getLive());
                SaveManager.getInstance().relive = (SaveManager.getInstance().getRelive());
                SaveManager.getInstance().score = (SaveManager.getInstance().getScore());
                SaveManager.getInstance().Level = (SaveManager.getInstance().getLevel());
                if (SaveManager.getInstance().Level == null)
                {
                    SaveManager.getInstance().Level = String.Empty;
                }
                if (SaveManager.getInstance().Level.Trim().Equals(string.Empty))
                {
                    SaveManager.getInstance().Level = ("Level1");
                }
                TempLayer = Layer;
                Layer = (100);
                showLonding.SetActive(true);
                Application.LoadLevelAsync(SaveManager.getInstance().Level);
            }
        }
        else if (name == ("RankGame"))
        {
            if (Layer <= (1))
            {
                EnableDisable(showMianMenu, false);
                EnableDisable(showRank, true);
                showRankList();
                Layer = (2);
            }
        }
        else if (name == ("HelpGame"))
        {
            if (Layer <= (1))
            {
                EnableDisable(showMianMenu, false);
                EnableDisable(showHelp, true);
                Layer = (4);
            }
        }
        else if (name == ("AboutGame"))
        {
            if (Layer <= (1))
            {
            }
        }
        else if (name == ("butt_Music"))
        {

            if (Layer <= (1))
            {
                // Only the in-memory flag is toggled here. Nothing is written to PlayerPrefs.
                SaveManager.getInstance().audioEnabled = !SaveManager.getInstance().audioEnabled;
                setMusicSprite();
                startMusic();
            }

        }
        else if (name == ("MoreGame"))
        {
            if (Layer <= (1))
            {
                CmBillingAndroid.Instance.ShowMoreGames();
            }
        }
        else if (name == ("ShopGame"))
        {
            if (Layer <= (1))
            {
                //显示充值市场
                showRechargeDialog();
            }
        }
        else if (name == ("ExitGame"))
        {
            if (Layer <= (1))
            {

                CmBillingAndroid.Instance.ExitWithUI();
            }
        }
        else
        {
            // The fallback handles the names shopItem0 to shopItem3 while the shop (Layer 3) or a
            // lower layer is active. The first match bills that slot and returns.
            if (Layer <= (3))
            {
                for (int i = 0; i < (4); i++)
                {
                    if (name.Equals(("shopItem" + i)))
                    {
                        DoBilling((true), (true), i);
                        return;
                    }
                }
            }

        }

    }

    /// <summary>
    /// The table row is the slot plus the page times four. Slot 2 on page 1 (zero-based) reads row
    /// 6. The object name "Main Camera" and the method name OnBillingResult are passed with the pay
    /// code.
    /// </summary>
    private void DoBilling(bool useSms, bool isRepeated, int paylistIndex)
    {
        string paycode = ("" + GUIGameManager.paylistArray[paylistIndex + pageIndex * (4)][3]);
        string extra = (string.Empty);
        string gameObjectName = ("Main Camera");
        string callbackMethodName = ("OnBillingResult");

        CmBillingAndroid.Instance.DoBilling(useSms, isRepeated, paycode, extra, gameObjectName, callbackMethodName);
    }

    /// <summary>
    /// Expects "code|status", where the code matches column 3 of the pay table. Statuses 1 and 2
    /// open the notice at layer 20, and status 3 changes no state. A result with no '|' throws at
    /// reStr[1].
    /// </summary>
    private void OnBillingResult(string result)
    {
        Debug.Log(("BillingResult=" + result));
        //0|2;支付失败
        //0|1;支付成功
        //0|3；订阅成功
        string[] reStr = null;
        reStr = result.Split(('|'));
        if ("1".Trim().Equals(("" + reStr[1]).Trim()) || "2".Trim().Equals(("" + reStr[1]).Trim()))
        {
            TempLayer = Layer;
            Layer = (20);
            EnableDisable(showTiShiSys, (true));
        }

        // restr becomes [item name, coin amount]. An unknown code gives [""], so
        // int.Parse(restr[1]) throws inside the try, the coins stay unchanged but are saved, and
        // the notice shows an empty item name.
        string[] restr = getresultStr(reStr[0]).Split(('|'));
        if ("3".Trim().Equals(("" + reStr[1]).Trim()))
        {//购买成功

        }
        else if ("1".Trim().Equals(("" + reStr[1]).Trim()))
        {
            /**
			 * 计费成功，发放金币
			 */
            try
            {
                // Example: pay code 003 maps to row 2, whose column 6 is 2400, so relive grows by
                // 2400 and is then saved.
                SaveManager.getInstance().relive += int.Parse(restr[1]);
            }
            catch (Exception ex)
            {

            }
            SaveManager.getInstance().saveRelive();

            try
            {
                if (shop_relive != null)
                {
                    shop_relive.text = "购买金币:" + SaveManager.getInstance().relive;
                }
            }
            catch (Exception ex)
            {

            }
            if (tishi_dir != null)
            {
                tishi_dir.text = ("购买" + restr[0] + "道具成功！");
            }

        }
        else if ("2".Trim().Equals(("" + reStr[1]).Trim()))
        {
            //计费失败
            if (tishi_dir != null)
            {
                tishi_dir.text = ("购买" + restr[0] + "道具失败！");
            }

        }
        // Clears the split arrays' references. Neither array is used after this point.
        if (reStr != null)
        {
            for (int i = 0; i < reStr.Length; i++)
            {
                reStr[i] = null;
            }
            reStr = null;
        }
        if (restr != null)
        {
            for (int i = 0; i < restr.Length; i++)
            {
                restr[i] = null;
            }
            restr = null;
        }

    }

    /// <summary>
    /// Linear search on the trimmed column 3. It returns columns 0 and 6 joined by '|', or an empty
    /// string when no row matches.
    /// </summary>
    private string getresultStr(string code)
    {
        for (int i = 0; i < paylistArray.Length; i++)
        {
            if (code.Trim().Equals(paylistArray[i][3].Trim()))
            {
                return paylistArray[i][0] + "|" + paylistArray[i][6];
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// There is no null check: an unassigned panel throws a NullReferenceException.
    /// </summary>
    public void EnableDisable(GameObject what, bool activate)
    {
        what.SetActive(activate);

    }

    /// <summary>
    /// Passing an empty string makes getSCData add nothing, so it returns at most seven stored
    /// records sorted by score. Each row is named rankScItem plus its index, which clearRankList
    /// relies on. Fields [1] and [2] fill the score and time texts.
    /// </summary>
    public void showRankList()
    {
        List<string[]> strAll = SaveManager.getInstance().getSCData(string.Empty);

        if (strAll == null)
        {
            return;
        }

        GameObject rankItem = showRank.transform.FindChild("showRankItem").gameObject;
        for (int i = 0; i < strAll.Count; i++)
        {
            GameObject bg = GameObject.Instantiate(showRankObj) as GameObject;
            bg.name = "rankScItem" + i;
            TextMesh name = bg.transform.FindChild("name").GetComponentInChildren<TextMesh>();
            TextMesh score = bg.transform.FindChild("sc").GetComponentInChildren<TextMesh>();
            TextMesh time = bg.transform.FindChild("time").GetComponentInChildren<TextMesh>();

            string[] str = strAll[i];

            if (str != null)
            {
                name.text = ("记录X" + (i + 1));
                score.text = (str[1]);
                time.text = (str[2]);
                bg.transform.parent = rankItem.transform;
            }
            else
            {
                name.text = String.Empty;
                score.text = String.Empty;
                time.text = String.Empty;
                bg.transform.parent = rankItem.transform;
            }
            // Rows stack 0.5 units apart going down. The fourth row (i = 3) sits at y = -1.5.
            bg.transform.localPosition = new Vector3(0, -0.5f * i, -0.01f);
            bg.transform.localScale = Vector3.one;

        }
        rankItem = null;

    }

    /// <summary>
    /// Looks up rankScItem0 to rankScItem6, matching the seven-record cap. A missing row gives a
    /// null Transform, and the NullReferenceException from .gameObject is caught and skipped.
    /// </summary>
    public void clearRankList()
    {
        GameObject rankItem = showRank.transform.FindChild("showRankItem").gameObject;
        for (int i = 0; i < (7); i++)
        {

            GameObject go = null;
            try
            {
                go = rankItem.transform.FindChild("rankScItem" + i).gameObject;
                if (go != null)
                {
                    GameObject.Destroy(go);
                }
            }
            catch (Exception exc)
            {
            }
            go = null;

        }
        rankItem = null;
    }

    /***
	 * 派钻道具
	 */
    private static string[][] paylistArray;

    /// <summary>
    /// Opens the shop on page one and reloads coins from PlayerPrefs so the header shows the saved
    /// balance. Layer 3 enables the shop buttons and slot taps.
    /// </summary>
    private void showRechargeDialog()
    {
        EnableDisable(showShopMenu, true);
        EnableDisable(showMianMenu, false);
        pageIndex = 0;
        SaveManager.getInstance().relive = SaveManager.getInstance().getRelive();
        try
        {
            if (shop_relive != null)
            {
                shop_relive.text = "购买金币:" + SaveManager.getInstance().relive;
            }
        }
        catch (Exception e)
        {

        }
        showPlayItem();
        Layer = (3);
    }

    /// <summary>
    /// Zero-based current shop page.
    /// </summary>
    private int pageIndex;


    /// <summary>
    /// Computed once in Start from the pay table's length.
    /// </summary>
    private int pageMax;

    private void showPlayItem()
    {
        // Shows the page one-based, for example "2/4".
        shoppage.text = (string.Empty + (pageIndex + (1)) + ("/") + pageMax);
        for (int i = 0; i < (4); i++)
        {
            // Each slot is hidden first and shown again only when its row exists. On the last page
            // of 14 rows, only slots 0 and 1 are shown.
            EnableDisable(shopItem[i], (false));

            if (i + pageIndex * 4 < paylistArray.Length)
            {
                EnableDisable(shopItem[i], (true));
                shop_name[i].text = (GUIGameManager.paylistArray[i + pageIndex * 4][0]);
                shop_gold[i].text = (GUIGameManager.paylistArray[i + pageIndex * 4][1]);
                shop_dr[i].text = (GUIGameManager.paylistArray[i + pageIndex * 4][2]);
            }
        }
    }
}
