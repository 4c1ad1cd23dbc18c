/*
 * Plain record for one monster entry of a level, holding its prefab, scale, level, name,
 * CreateSize list and HP, attack and defense multipliers. ScreenDataControl fills it field by
 * field from the level XML.
 */
using UnityEngine;

public struct MonsterProperty
{
    public GameObject Model;
    public Vector3 ModelScale;
    public int Level;
    public string Name;
    public int[] CreateSize;
    public float HPMultiply;
    public float ATKMultiply;
    public float DEFMultiply;
    public MonsterProperty(GameObject ga, Vector3 scale, int level, string name, Color nameColor, int[] createSize, float hpMult, float atkMult, float defmult)
    {
        Model = ga;
        ModelScale = scale;
        Level = level;
        Name = name;
        CreateSize = createSize;
        HPMultiply = hpMult;
        ATKMultiply = atkMult;
        DEFMultiply = defmult;
    }
}
