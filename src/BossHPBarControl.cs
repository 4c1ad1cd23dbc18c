using UnityEngine;
//Used to Control Boss UI Program
public class BossHPBarControl : MonoBehaviour
{
    /// <summary>
    /// Boss HP is shown as stacked layers of OneInBarHPQuantity each. atHPQuantity counts full
    /// layers left under the current one.
    /// </summary>
    public GameObject ShowGa;
    //Bar Color
    public Color[] BarColorList;
    //Hp Bar
    public UIProgressBar HPBar;
    //Back Bar
    public UIProgressBar HPBarBack;
    //Shade Bar
    public UIProgressBar HPBarBackShade;
    //Back Sprite
    public UISprite HPBackSprite;
    //Shade Sprite
    public UISprite HPBackSpriteShade;
    //Boss Hp quantity
    public UILabel HPLabel;
    //Boss Name and Data
    public UILabel BossName;
    //Hp quantity in one bar
    public int OneInBarHPQuantity;

    //Hp Color index
    private int atHPColorIndex;
    public int AtHpColorIndex
    {
        get { return atHPColorIndex; }
        // Wraps the index into BarColorList. With 4 colors, 6 gives 2 and -1 gives 3. The list
        // must not be empty.
        set { if (value < 0) value = BarColorList.Length - 1;
        value = value % BarColorList.Length; atHPColorIndex = value; }
    }
    //back hp color index
    private int atBackHPColorIndex;
    public int AtBackHpColorIndex
    {
        get { return atBackHPColorIndex; }
        set { if (value < 0) value = BarColorList.Length - 1;
        value = value % BarColorList.Length; atBackHPColorIndex = value; }
    }
    //sprite hp color index
    private int atSpriteHPColorIndex;
    public int AtSpriteHPColorIndex
    {
        get { return atSpriteHPColorIndex; }
        set { if (value < 0) value = BarColorList.Length - 1;
        value = value % BarColorList.Length; atSpriteHPColorIndex = value; }
    }
    //back bar reduce  speed
    public float BarBackReduceSpeed = 0.1f;
    //hp bar quantity
    public int atHPQuantity;
    //back bar quantiey
    public int atBackHPQuantity;

    void Start()
    {
        // Hidden until InitBoosBar shows it.
        ShowGa.SetActive(false);
    }
    void Update()
    {
        HPBarBackShade.value = HPBarBack.value;
        AtHpColorIndex = atHPQuantity;
        AtBackHpColorIndex = atBackHPQuantity;
        // The backing sprite takes the color of the layer below the back bar.
        AtSpriteHPColorIndex = AtBackHpColorIndex - 1;
        //back bar reduces toward hp bar
        if (HPBar.value < HPBarBack.value || atBackHPQuantity > atHPQuantity)
        {
            HPBarBack.value -= Time.deltaTime * BarBackReduceSpeed;
            //substract one
            if (HPBarBack.value < 0.01f && atBackHPQuantity != 0 && atBackHPQuantity > atHPQuantity)
            {
                HPBarBack.value = 1;
                atBackHPQuantity--;
            }
        }
        //Color setting
        HPBar.foregroundWidget.color = BarColorList[AtHpColorIndex];
        HPBarBack.foregroundWidget.color = BarColorList[AtBackHpColorIndex];
        HPBackSprite.color = BarColorList[(AtSpriteHPColorIndex)];
        //Layer depth setting
        HPBarBack.foregroundWidget.depth = atBackHPQuantity > atHPQuantity ? 7 : 3;
        HPBarBackShade.foregroundWidget.depth = atBackHPQuantity > atHPQuantity ? 8 : 4;
        HPBackSprite.depth = atBackHPQuantity > atHPQuantity ? 5 : 1;
        HPBackSpriteShade.depth = atBackHPQuantity > atHPQuantity ? 6 : 2;
   

        //Sprite color
        if (atBackHPQuantity == 0)
        {
            HPBackSprite.color = new Color(0, 0, 0, 0);
        }
        // The shade darkens the backing sprite only when the two counts differ by more than one
        // layer.
        HPBackSpriteShade.color = Mathf.Abs(atHPQuantity - atBackHPQuantity) > 1 ? new Color(0, 0, 0, 0.8f) : new Color(0, 0, 0, 0);
        //set label Hp quantity
        HPLabel.text = "X" + atBackHPQuantity.ToString();

        //Equalizer changes in bar and Back bar speed are linked
        int compar = Mathf.Abs(atHPQuantity - atBackHPQuantity);

        if (compar == 0)
        {
            BarBackReduceSpeed = 0.1f;
        }

        if (compar >= 1 || (compar == 0 && HPBar.value == 0))
        {
            BarBackReduceSpeed = 1.0f;
        }
        if (compar >= 5)
        {
            BarBackReduceSpeed = 1.5f;
        }
        if (compar >= 10)
        {
            BarBackReduceSpeed = 2.0f;
        }
        if (compar >= 15)
        {
            BarBackReduceSpeed = 3.0f;
        }
        if (compar >= 20)
        {
            BarBackReduceSpeed = 4.0f;
        }

        HPBar.foregroundWidget.gameObject.SetActive(HPBar.value == 0 ? false : true);
        HPBarBack.foregroundWidget.gameObject.SetActive(HPBarBack.value == 0 ? false : true);
        HPBarBackShade.foregroundWidget.gameObject.SetActive(HPBarBackShade.value == 0 ? false : true);
    }

    /// <summary>
    /// With 1000 HP per layer, curHP 3450 gives a bar value of 0.45 and 3 layers left.
    /// </summary>
    public void UpdateBossBar(int curHP, int maxHP)
    {
        //update bar value
        HPBar.value = (float)(curHP % OneInBarHPQuantity) / (float)OneInBarHPQuantity;
        atHPQuantity = curHP / OneInBarHPQuantity;
    }
    public void InitBoosBar(int curHP, int maxHP, string bossName, int level)
    {
        BossName.text = "Boss：" + bossName + "  LV." + level.ToString();
        switch (level)
        {
            case 1: OneInBarHPQuantity = 500; break;
            case 2: OneInBarHPQuantity = 800; break;
            default: OneInBarHPQuantity = 5000; break;
        }
        // With maxHP 10000 at level 5: 2000 * 1.2 - 300 = 2100 HP per layer. That gives 4 layers
        // plus about 0.76 of a bar. A result that is not positive keeps the value chosen by level.
        int levelHPQuantity = (int)((maxHP / (float)level) * 1.2f) - 300;
        if (levelHPQuantity > 0) OneInBarHPQuantity = levelHPQuantity;
        HPLabel.text = "X"+(curHP / OneInBarHPQuantity).ToString();
        HPBar.value = (float)(curHP % OneInBarHPQuantity) / (float)OneInBarHPQuantity;
        HPBarBack.value = HPBar.value;
        atHPQuantity = curHP / OneInBarHPQuantity;
        atBackHPQuantity = atHPQuantity;
        ShowGa.gameObject.SetActive(true);
    }
}
