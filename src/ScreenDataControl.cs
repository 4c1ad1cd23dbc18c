/*
 * Reads level design data from an XML text asset loaded from Resources at Start and answers
 * queries about it. InitLevelProperty selects one big level and sub-level, filling the public
 * monster list, boss entry, background index, camera size, right anchor and background sound that
 * other scripts read afterward. RetuenLittleSize and RetuenLevelUnlockLevel count sub-levels and
 * look up unlock levels. The helpers turn monster names into prefabs and parse the comma-separated
 * Scale and CreateSize attributes. The three lookup methods need Start to have loaded the document
 * first.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

public class ScreenDataControl : MonoBehaviour
{
    /// <summary>
    /// Fixed limits of 7 big levels and 9 sub-levels, exposed read-only through the properties.
    /// </summary>
    private const int maxPassBigLevelSize = 7;
    public int MaxPassBigLevelSize
    {
        get { return maxPassBigLevelSize; }
    }
    private const int maxPassLittleLevel = 9;
    public int MaxPassLittleLevel
    {
        get { return maxPassLittleLevel; }
    }
    #region 关卡属性在此
    /// <summary>
    /// Rebuilt by each InitLevelProperty call. The boss entry below is only overwritten when the
    /// chosen sub-level has a Boss element, so otherwise it keeps the previous one.
    /// </summary>
    public List<MonsterProperty> AtLevelMonsters = new List<MonsterProperty>();
    public MonsterProperty AtLevelBossMonster = new MonsterProperty();
    [HideInInspector]
    public ScreenRankEnum Rank;
    [HideInInspector]
    public int BackTextureIndex;
    [HideInInspector]
    public int CameraPosiSize;
    [HideInInspector]
    public int AnchorsRight;
    [HideInInspector]
    public int atBigLevelIndex;
    [HideInInspector]
    public int atLittleLevelIndex;
    #endregion
    private string filepath;
    /// <summary>
    /// Shared by all lookups and filled once in Start.
    /// </summary>
    private XmlDocument xmlDoc = new XmlDocument();
    [HideInInspector]
    public AudioClip ScreenBackSound;
    void Start()
    {
        //用Resource方法读Xml文件
        TextAsset ta;
        // If the asset is missing the document stays empty, so the root lookup in later queries
        // returns null.
        ta = Resources.Load("关卡设计", typeof(TextAsset)) as TextAsset;
        if (ta != null)
        {
            xmlDoc.Load(new MemoryStream(ta.bytes));
        }

    }
    void Update()
    {

    }
    public void InitLevelProperty(int OneLevel, int TwoLevel, ScreenRankEnum myRank)
    {
        AtLevelMonsters.Clear();
        atBigLevelIndex = OneLevel;
        atLittleLevelIndex = TwoLevel;
        // Element names are built from the indexes: OneLevel 2 and TwoLevel 3 match the big level
        // "第2关" and, inside it, the sub-level "关卡2-3". Each foreach casts every child node to
        // XmlElement, so comments or text directly under these nodes make the cast throw.
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("关卡设计").ChildNodes;
        Rank = myRank;
        foreach (XmlElement el in nodeList)
        {
            if (el.Name == ("第" + OneLevel.ToString() + "关"))
            {
                foreach (XmlElement el1 in el)
                {
                    if (el1.Name == ("关卡" + OneLevel.ToString() + "-" + TwoLevel.ToString()))
                    {
                        foreach (XmlElement el2 in el1)
                        {
                            if (el2.Name == "关卡怪物列表")
                            {
                                // Each child element's tag is the monster name, which also picks
                                // the prefab. Its attributes hold scale, level, the three
                                // multipliers and CreateSize, and the float attributes are parsed
                                // with a dot separator.
                                foreach (XmlElement el3 in el2)
                                {
                                    MonsterProperty myProper = new MonsterProperty();
                                    myProper.Model = InMonsterNameReturnGameObject(el3.Name);
                                    myProper.ModelScale = InScaleStringReturnVector3(el3.GetAttribute("Scale"));
                                    myProper.Level = int.Parse(el3.GetAttribute("Level"));
                                    myProper.Name = el3.Name;
                                    myProper.HPMultiply = float.Parse(el3.GetAttribute("HPMultiply"), CultureInfo.InvariantCulture);
                                    myProper.ATKMultiply = float.Parse(el3.GetAttribute("ATKMultiply"), CultureInfo.InvariantCulture);
                                    myProper.DEFMultiply = float.Parse(el3.GetAttribute("DEFMultiply"), CultureInfo.InvariantCulture);
                                    myProper.CreateSize = CreateStrReturnIntArray(el3.GetAttribute("CreateSize"));
                                    // Monsters are appended in document order.
                                    AtLevelMonsters.Add(myProper);
                                }
                            }
                            if (el2.Name == "Boss")
                            {
                                MonsterProperty myProper = new MonsterProperty();
                                // Unlike list monsters, the boss name comes from the element's
                                // text, not its tag.
                                myProper.Model = InMonsterNameReturnGameObject(el2.InnerText);
                                myProper.ModelScale = InScaleStringReturnVector3(el2.GetAttribute("Scale"));
                                myProper.Level = int.Parse(el2.GetAttribute("Level"));
                                myProper.Name = el2.InnerText;
                                myProper.HPMultiply = float.Parse(el2.GetAttribute("HPMultiply"), CultureInfo.InvariantCulture);
                                myProper.ATKMultiply = float.Parse(el2.GetAttribute("ATKMultiply"), CultureInfo.InvariantCulture);
                                myProper.DEFMultiply = float.Parse(el2.GetAttribute("DEFMultiply"), CultureInfo.InvariantCulture);
                                myProper.CreateSize = CreateStrReturnIntArray(el2.GetAttribute("CreateSize"));
                                AtLevelBossMonster = myProper;
                            }
                            if (el2.Name == "图片索引")
                            {
                                // The stored value is 1-based, so "3" becomes index 2.
                                BackTextureIndex = int.Parse(el2.InnerText) - 1;
                            }
                            if (el2.Name == "小关卡数量")
                            {
                                // A sub-level count of 4 gives CameraPosiSize 5, and the switch
                                // below then uses 4.
                                CameraPosiSize = int.Parse(el2.InnerText) + 1;
                            }

                            if (el2.Name == "场景声音")
                            {
                                // A missing clip leaves ScreenBackSound null.
                                ScreenBackSound = Resources.Load("Sound/界面背景/" + el2.InnerText) as AudioClip;
                            }
                        }
                    }
                }
            }
        }
        // Counts 2 to 5 set the right anchor; any other count leaves AnchorsRight from the
        // previous call. The background index, camera size and sound likewise keep their old
        // values when their elements are absent.
        switch (CameraPosiSize - 1)
        {
            case 2:
                AnchorsRight = 1080;
                break;
            case 3:
                AnchorsRight = 2160;
                break;
            case 4:
                AnchorsRight = 3060;
                break;
            case 5:
                AnchorsRight = 4220;
                break;
        }
    }
    /// <summary>
    /// Counts every child element of the matching big level, whatever its name, and returns 0 when
    /// no big level matches.
    /// </summary>
    public int RetuenLittleSize(int BigLevelIndex)
    {
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("关卡设计").ChildNodes;
        int retu = 0;
        foreach (XmlElement el in nodeList)
        {
            if (el.Name == ("第" + BigLevelIndex.ToString() + "关"))
            {
                foreach (XmlElement el1 in el)
                {
                    retu++;
                }
            }
        }
        return retu;
    }
    //返回未通过的关卡解锁等级
    public int RetuenLevelUnlockLevel(int BigLevelIndex, int LittleLevelIndex)
    {
        // Returns the first unlock-level value found under the given sub-level, or 0 when the big
        // level, sub-level or element is absent.
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("关卡设计").ChildNodes;
        foreach (XmlElement el in nodeList)
        {
            if (el.Name == ("第" + BigLevelIndex.ToString() + "关"))
            {
                foreach (XmlElement el1 in el)
                {
                    if (el1.Name == "关卡" + BigLevelIndex.ToString() + "-" + LittleLevelIndex.ToString())
                    {
                        foreach (XmlElement el2 in el1)
                        {
                            if (el2.Name == "解锁等级")
                            {
                                return int.Parse(el2.InnerText);
                            }
                        }
                    }
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// Maps each of 24 monster names to a prefab path under the Enemy folder in Resources; a name
    /// not listed leaves only the folder prefix as the path.
    /// </summary>
    public GameObject InMonsterNameReturnGameObject(string name)
    {
        string path = "Enemy/";
        switch (name)
        {
            case "小飞龙":
                path += "MicroMonsters/MicroMonsters0";
                break;
            case "小幽灵":
                path += "MicroMonsters/MicroMonsters1";
                break;
            case "木乃伊胎":
                path += "MicroMonsters/MicroMonsters2";
                break;
            case "哥布林仔":
                path += "MicroMonsters/MicroMonsters3";
                break;
            case "小骷髅":
                path += "MicroMonsters/MicroMonsters4";
                break;
            case "冰源熊仔":
                path += "MicroMonsters/MicroMonsters5";
                break;
            case "变异木乃伊":
                path += "MicroMonsters/MicroMonsters6";
                break;
            case "骷髅兵":
                path += "Skeleton/Skeleton0";
                break;
            case "骷髅弓箭兵":
                path += "Skeleton/Skeleton1";
                break;
            case "幽灵将军":
                path += "Skeleton/Skeleton2";
                break;
            case "亡灵骷髅":
                path += "Skeleton/Skeleton3";
                break;
            case "骷髅盾牌兵":
                path += "Skeleton/Skeleton4";
                break;
            case "低级暗黑精灵":
                path += "MonsterBaseTeam/MonsterBaseTeam0";
                break;
            case "中级暗黑精灵":
                path += "MonsterBaseTeam/MonsterBaseTeam1";
                break;
            case "高级暗黑精灵":
                path += "MonsterBaseTeam/MonsterBaseTeam2";
                break;
            case "低级野蛮兽":
                path += "MonsterBaseTeam/MonsterBaseTeam3";
                break;
            case "中级野蛮兽":
                path += "MonsterBaseTeam/MonsterBaseTeam4";
                break;
            case "高级野蛮兽":
                path += "MonsterBaseTeam/MonsterBaseTeam5";
                break;
            case "低级钢铁巨魔":
                path += "MonsterBaseTeam/MonsterBaseTeam6";
                break;
            case "中级钢铁巨魔":
                path += "MonsterBaseTeam/MonsterBaseTeam7";
                break;
            case "高级钢铁巨魔":
                path += "MonsterBaseTeam/MonsterBaseTeam8";
                break;
            case "低级矮人剑客":
                path += "MonsterBaseTeam/MonsterBaseTeam9";
                break;
            case "中级矮人剑客":
                path += "MonsterBaseTeam/MonsterBaseTeam10";
                break;
            case "高级矮人剑客":
                path += "MonsterBaseTeam/MonsterBaseTeam11";
                break;
        }
        // Resources.Load returns null when nothing of type GameObject is at the path.
        return Resources.Load(path, typeof(GameObject)) as GameObject;
    }
    /// <summary>
    /// Parses "x,y,z": "1.5,1.5,1" gives (1.5, 1.5, 1). Anything after a third comma is ignored. A
    /// missing part leaves an empty string, which float.Parse rejects. The decimal separator is a
    /// dot whatever the device's language.
    /// </summary>
    public Vector3 InScaleStringReturnVector3(string Vstr)
    {
        string Valex = string.Empty;
        string Valey = string.Empty;
        string Valez = string.Empty;
        int index = 0;
        // The three loops share index, so each picks up right after the comma that ended the one
        // before.
        for (; index < Vstr.Length; index++)
        {
            // index is advanced before break because break skips the loop's increment. Without it
            // the next loop would stop on the same comma and read an empty part.
            if (Vstr[index] == ',') { index++; break; }
            else
            {
                Valex += Vstr[index].ToString();
            }
        }
        for (; index < Vstr.Length; index++)
        {
            if (Vstr[index] == ',') { index++; break; }
            else
            {
                Valey += Vstr[index].ToString();
            }
        }
        for (; index < Vstr.Length; index++)
        {
            if (Vstr[index] == ',') { index++; break; }
            else
            {
                Valez += Vstr[index].ToString();
            }
        }
        return new Vector3(float.Parse(Valex, CultureInfo.InvariantCulture), float.Parse(Valey, CultureInfo.InvariantCulture), float.Parse(Valez, CultureInfo.InvariantCulture));
    }
    /// <summary>
    /// Parses comma-separated integers. Commas are counted first to size the array; then digits are
    /// collected until a comma or the last character, which is appended before parsing. "3,5,2" has
    /// two commas and so gives the 3-element array {3, 5, 2}. An empty string skips both loops and
    /// returns a single 0.
    /// </summary>
    public int[] CreateStrReturnIntArray(string createStr)
    {
        int sizeQu = 0;
        for (int o = 0; o < createStr.Length; o++)
        {
            if (createStr[o] == ',')
            {
                sizeQu++;
            }
        }
        int[] retu = new int[sizeQu + 1];
        string atValue = string.Empty;
        sizeQu = 0;
        for (int o = 0; o < createStr.Length; o++)
        {
            if (createStr[o] == ',' || o == createStr.Length - 1)
            {
                if (o == createStr.Length - 1)
                {
                    atValue += createStr[o];
                }
                retu[sizeQu] = int.Parse(atValue); sizeQu++; atValue = string.Empty;
            }
            else
            {
                atValue += createStr[o];
            }
        }
        return retu;
    }

}
