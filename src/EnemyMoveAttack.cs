/*
 * Drives an enemy attack object that hits the player character once it lines up with it, checking
 * the character's x against MovePosi and its y against AttackOriginY. On a hit it triggers the
 * player's damage reaction and schedules its own destruction. It then derives damage from
 * myEnemyProperty and the player's FYL, rolls the outcome, applies the HP loss and shows floating
 * text. The spawner must set myEnemyProperty and AttackOriginY, which are hidden from the
 * Inspector.
 */
using UnityEngine;

public class EnemyMoveAttack : MonoBehaviour
{
    public Transform MovePosi;
    [HideInInspector]
    public float AttackOriginY = 0;
    [HideInInspector]
    public EnemyProperty myEnemyProperty;
    private Transform AtCharacterPosi;
    public float hurtPercent = 1.0f;
    private CharacterControl myControl;
    void Start()
    {
        AtCharacterPosi = GameObject.Find("CharacterControl").GetComponent<CharacterControl>().AtCharacterPrefab.transform;
        if (GameObject.Find("CharacterControl") != null)
        {
            myControl = GameObject.Find("CharacterControl").GetComponent<CharacterControl>();
        }
    }

    void Update()
    {
        if (Mathf.Abs(AtCharacterPosi.position.x - MovePosi.position.x) <= 0.1f)
        {
            if (Mathf.Abs(AtCharacterPosi.position.y - AttackOriginY) <= 0.15f)
            {
                //Destroy  Bullet Gameobj
                myControl.DamagePlayer(string.Empty);
                // Destroy only takes effect at the end of the frame, so the damage steps below
                // still run.
                Destroy(gameObject, 0f);
                myControl.Damage = false;
                //Reduce Hp
                //Deduction of blood volume is based on enemy attack
                //From equipment(Weapon) protection during gameplay 
                int reduceHP = (int)(myEnemyProperty.ATK - myControl.myC_property.C_property.GetSecondPropertyValue(SecondPropertyEnum.FYL) / 3f);
                reduceHP = (int)(reduceHP * hurtPercent);
                //critical
                float criticalChance = 0;
                //hit
                float hitChance = 0;
                //Dodge
                float dodge = myControl.myC_property.C_property.GetSecondPropertyValue(SecondPropertyEnum.HB);

                ReduceHPStruct myReduceHP = numerationTwicReduceHP(reduceHP, criticalChance, hitChance, dodge);
                myControl.ReduceHP(myReduceHP.reduceHP);
                // A plain hit leaves effectName null, which concatenation treats as empty, so the
                // text reads "-35". A dodge shows only its label because zero damage drops the
                // number.
                myControl.myC_hdTextControl.InstanceText(myReduceHP.effectName + (myReduceHP.reduceHP == 0 ? string.Empty : "-" + myReduceHP.reduceHP.ToString()), myReduceHP.color);
            }
        }
    }

    struct ReduceHPStruct
    {
        public int reduceHP;
        public string effectName;
        public Color color;
        public ReduceHPStruct(int re, string eff, Color col)
        {
            reduceHP = re;
            effectName = eff;
            color = col;
        }
    }

    /// <summary>
    /// Checks run in a fixed order (critical, then dodge, then hit bonus), and the first that
    /// passes decides the result. A base of zero or less becomes a random 0 to 4. Dodge chance is
    /// 0.7 times HB, so HB 0.2 gives about 14 percent.
    /// </summary>
    ReduceHPStruct numerationTwicReduceHP(int baseReduceHP, float BJ, float MZ, float EnemyHB)
    {
        if (baseReduceHP <= 0)
        {
            baseReduceHP = Random.Range(0, 5);
        }
        ReduceHPStruct myReduceHP = new ReduceHPStruct();
        float criticalRandom = UnityEngine.Random.Range(0.0f, 1.0f);
        if (criticalRandom <= BJ * 0.5f)//暴击概率
        {
            myReduceHP.reduceHP = baseReduceHP * 2;
            myReduceHP.effectName = "暴击";
            myReduceHP.color = new Color(1.0f, 1.0f, 0.0f);
            return myReduceHP;
        }

        float dodgeRandom = UnityEngine.Random.Range(0f, 1.0f);
        if (dodgeRandom <= EnemyHB * 0.7f)
        {
            myReduceHP.reduceHP = 0;
            myReduceHP.color = Color.white;
            myReduceHP.effectName = "闪避";
            return myReduceHP;
        }

        float magicRandom = UnityEngine.Random.Range(0f, 1.0f);
        if (magicRandom <= MZ)
        {
            myReduceHP.reduceHP = (int)(baseReduceHP * 1.2f);
            myReduceHP.color = new Color(1.0f, 0.4f, 0f);
            myReduceHP.effectName = "命中";
            return myReduceHP;
        }

        myReduceHP.reduceHP = baseReduceHP;
        myReduceHP.color = Color.red;
        return myReduceHP;

    }
}
