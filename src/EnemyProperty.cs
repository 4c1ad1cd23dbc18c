/*
 * Holds one enemy's level, HP, attack, defense and experience reward, computed in InitProperty
 * from the level, the per-monster multipliers and rank factors. Start finds the child HP text
 * display and, for a boss, initializes the boss HP bar from these fields, so InitProperty has to
 * run first. ReduceHp lowers HP, triggers death at zero and refreshes both displays.
 */
using UnityEngine;

//怪物属性
public class EnemyProperty : MonoBehaviour
{
    //怪物等级
    private int level;
    public int Level
    {
        get
        {
            return level;
        }
    }
    private int maxHp;
    private int curHp;
    //怪物血量

    public int MaxHp
    {
        get { return maxHp; }
    }
    //怪物攻击力
    private int atk;
    public int ATK
    {
        get
        {
            return atk;
        }
    }
    //怪物防御力
    private int def;
    public int DEF
    {
        get
        {
            return def;
        }
    }
    //死亡后的经验产出
    private int exp;
    public int Exp
    {
        get { return exp; }
    }
    private bool isBoss;
    public bool IsBoss
    {
        get
        {
            return isBoss;
        }
        set
        {
            isBoss = value;
        }
    }
    private ScreenRankEnum enemyRank;
    public ScreenRankEnum EnemyRank
    {
        get { return enemyRank; }
        set { enemyRank = value; }
    }
    /// <summary>
    /// Each table is indexed by (int)ScreenRankEnum and has four entries, for rank values 0 to 3.
    /// </summary>
    private float[] RankHPMultiply = { 1.0f, 1.2f, 1.5f, 2.0f };
    private float[] RankATKMultiply = { 1.0f, 1.05f, 1.1f, 1.2f };
    private float[] RankDEFMultiply = { 1.0f, 1.08f, 1.15f, 1.30f };
    private float[] RankEXPMultiply = { 1.0f, 1.3f, 2f, 2.5f };
    [HideInInspector]
    public HPTextControl hptextC;
    [HideInInspector]
    public BossHPBarControl bosshpTextC;
    void Start()
    {
        bosshpTextC = GameObject.Find("BossHPUI").GetComponent<BossHPBarControl>();
        foreach (Transform ga in transform)
        {
            if (ga.GetComponent<HPTextControl>() != null)
            {
                hptextC = ga.GetComponent<HPTextControl>();
                // Any x scale other than 1 gives a green name.
                hptextC.nameColor = transform.localScale.x != 1.0f ? Color.green : Color.white;
            }
        }
        if (isBoss)
        {
            bosshpTextC.InitBoosBar(curHp, maxHp, transform.name, level);
        }

    }


    //初始化敌方属性
    public void InitProperty(int mylevel, float HPMultiply, float ATKMultiply, float DEFMultiply, bool isboss, ScreenRankEnum myRank)
    {
        // A multiplier above 1 sets this instance's rank factor for that stat to 1, so only the
        // passed multiplier raises it.
        if (ATKMultiply > 1.0f)
        {
            RankATKMultiply[(int)myRank] = 1.0f;
        }
        if (DEFMultiply > 1.0f)
        {
            RankDEFMultiply[(int)myRank] = 1.0f;
        }

        enemyRank = myRank;
        level = mylevel;

        // Level 10 with HPMultiply 1 gives 10*10*2.5 + 1500 - 100 = 1650 HP, and rank index 2
        // multiplies that by 1.5 to 2475.
        maxHp = (int)(((float)level * (float)level * 2.5f + level * 150 - 100) * HPMultiply * RankHPMultiply[(int)myRank]);
        curHp = maxHp;
        atk = (int)(level * 30 * ATKMultiply * RankATKMultiply[(int)myRank]);
        def = (int)(((float)level * (float)level + level * 25) * DEFMultiply * RankDEFMultiply[(int)myRank]);
        // Bosses yield 11 times the experience: level 10 gives (20 + 20) * 11 = 440 before the
        // rank factor.
        exp = (int)(((float)level * (float)level * 0.2f + 20) * (isboss ? 11.0 : 1) * RankEXPMultiply[(int)myRank]);
        isBoss = isboss;
        if (isboss)
        {
            GetComponent<EnemyAI>().IsEnrage = true;
        }
        else
        {
            GetComponent<EnemyAI>().IsEnrage = false;
        }

    }

    //减少血条
    public void ReduceHp(int value)
    {
        value = Mathf.Abs(value);
        // A zero hit is replaced by a random 0 to 9, and negative input counts by its size.
        if (value <= 0)
        {
            value = Random.Range(0, 10);
        }
        curHp -= value;
        if (curHp <= 0)
        {
            GetComponent<EnemyAttackControl>().Death();
            curHp = 0;
        }
        hptextC.UpdateBar(curHp, MaxHp);
        if (IsBoss)
        {
            bosshpTextC.UpdateBossBar(curHp, maxHp);
        }
    }
}
