/*
 * Lazily created singleton that holds the run state in memory: lives, coins (relive), level, score
 * and the audio flag. The save and get pairs copy each value to and from PlayerPrefs under fixed
 * keys, and every save flushes right away. Rank records are stored as one string of
 * "level#score#time;" entries. getSCData rebuilds arrstrAll from that string plus an optional
 * appended record, sorts it by score and keeps the top seven. saveSCData appends a record through
 * getSCData, then writes back the text from getSCDataStr.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;


/**
 * 保存类
 * */
public class SaveManager
{
    private static SaveManager saveManager = null;

    /// <summary>
    /// Creates the instance on the first call and returns that same object afterwards.
    /// </summary>
    public static SaveManager getInstance()
    {
        if (saveManager == null)
        {
            saveManager = new SaveManager();
        }

        return saveManager;
    }

    /// <summary>
    /// StartGame resets live to liveMax.
    /// </summary>
    public int live = 3;

    public int liveMax = 3;

    public int relive;

    public string Level;

    public int score;



    public Thread thread;

    public ThreadStart threadStart;

    public bool audioEnabled;


    public void saveRelive()
    {
        // This key must match the one in getRelive. Changing it orphans existing saves.
        PlayerPrefs.SetInt("xiaoniaodazuozhanDataRelive", getInstance().relive);
        PlayerPrefs.Save();
    }

    public void saveLive()
    {
        PlayerPrefs.SetInt("xiaoniaodazuozhanDataLive", getInstance().live);
        PlayerPrefs.Save();
    }

    public void saveScore()
    {
        PlayerPrefs.SetInt("xiaoniaodazuozhanDataScore", getInstance().score);
        PlayerPrefs.Save();
    }

    public void saveLevel()
    {
        PlayerPrefs.SetString("xiaoniaodazuozhanDataLevel", getInstance().Level);
        PlayerPrefs.Save();
    }

    public string getLevel()
    {
        // PlayerPrefs returns an empty string for a missing key, which ContinueGame turns into
        // Level1. The int getters return 0 when missing.
        return PlayerPrefs.GetString("xiaoniaodazuozhanDataLevel");
    }

    public int getScore()
    {
        return PlayerPrefs.GetInt("xiaoniaodazuozhanDataScore");
    }

    public int getLive()
    {
        return PlayerPrefs.GetInt("xiaoniaodazuozhanDataLive");
    }

    public int getRelive()
    {
        return PlayerPrefs.GetInt("xiaoniaodazuozhanDataRelive");
    }

    /// <summary>
    /// The value read at 903 is replaced at 909, because getSCData reads the stored string itself
    /// and appends the new record.
    /// </summary>
    public void saveSCData(string Score, string level)
    {
        if (arrstrAll == null)
        {
            arrstrAll = new List<string[]>();
        }
        string dataStr = PlayerPrefs.GetString("xiaoniaodazuozhanDataRCRank");
        if (dataStr == null)
        {
            dataStr = String.Empty;
        }
        // Format "u" ends in Z. Removing it and turning the space into a newline puts the date and
        // the time on separate lines, and neither contains '#' or ';'.
        string datetime = System.DateTime.Now.ToString("u").Replace('z', ' ').Trim().Replace('Z', ' ').Trim().Replace(' ', '\n').Replace("\n\n", "\n");
        dataStr = (level + ("#") + (Score + ("#") + (datetime + (";"))));
        getSCData(dataStr);

        dataStr = getSCDataStr();
        PlayerPrefs.SetString("xiaoniaodazuozhanDataRCRank", dataStr);
        PlayerPrefs.Save();
        dataStr = null;
    }

    /// <summary>
    /// Sorts in descending order of score (field 1). Null records, or scores that fail to parse
    /// (the error is logged), compare as equal.
    /// </summary>
    private int Compare(string[] arg0, string[] arg1)
    {
        try
        {
            if (arg0 != null && arg1 != null && int.Parse(arg0[1]) > int.Parse(arg1[1]))
            {
                return -1;
            }
            else if (arg0 != null && arg1 != null && int.Parse(arg0[1]) < int.Parse(arg1[1]))
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
        return 0;
    }

    /// <summary>
    /// Parses the stored string with data appended. Stored text ends in ';', so "a#50#t;" +
    /// "b#80#t;" splits into three pieces, the empty last piece (not three fields) is dropped, and
    /// the order becomes 80, 50. Returns the shared list itself.
    /// </summary>
    public List<string[]> getSCData(string data)
    {

        if (arrstrAll == null)
        {
            arrstrAll = new List<string[]>();
        }
        else
        {

            for (int i = 0; i < arrstrAll.Count; i++)
            {
                string[] str = arrstrAll[i];
                if (str != null)
                {
                    for (int j = 0; j < str.Length; j++)
                    {
                        str[j] = null;
                    }
                    str = null;
                }
            }
            arrstrAll.Clear();
        }

        string dataStr = PlayerPrefs.GetString("xiaoniaodazuozhanDataRCRank") + data;

        string[] strAll = dataStr.Split((';'));
        if (strAll != null)
        {
            for (int i = 0; i < (strAll.Length); i++)
            {
                string[] str = strAll[i].Split(('#'));
                if (str != null && str.Length == 3)
                {
                    arrstrAll.Add(str);
                }
                else
                {
                    if (str != null)
                    {
                        for (int j = 0; j < str.Length; j++)
                        {
                            str[j] = null;
                        }
                        str = null;
                    }
                }

            }


            for (int j = 0; j < strAll.Length; j++)
            {
                strAll[j] = null;
            }
            strAll = null;

        }

        //排序取出前7名
        arrstrAll.Sort(Compare);




        dataStr = null;
        // Removes from the end, which drops the lowest scores. List.Sort is unstable, so which of
        // several tied scores is cut is not fixed.
        while (arrstrAll.Count > 7)
        {
            string[] strr = arrstrAll[arrstrAll.Count - 1];
            if (strr != null)
            {
                for (int j = 0; j < strr.Length; j++)
                {
                    strr[j] = null;
                }
                strr = null;
            }
            arrstrAll.RemoveAt(arrstrAll.Count - 1);
        }
        return arrstrAll;
    }

    /// <summary>
    /// Shared cache, null until getSCData or saveSCData runs.
    /// </summary>
    public List<string[]> arrstrAll;


    /// <summary>
    /// Reads arrstrAll directly, so getSCData must run first; a null list throws. Writes records in
    /// sorted order in the stored format, and returns an empty string for an empty list.
    /// </summary>
    public string getSCDataStr()
    {
        string dataStr = string.Empty;
        if (arrstrAll.Count >= (1))
        {
            for (int i = 0; i < (arrstrAll.Count); i++)
            {
                string[] str = arrstrAll[i];
                if (str != null && str.Length == (3))
                {
                    dataStr += ((str[0]) + ("#") + (str[1] + ("#") + (str[2] + (";"))));
                }
            }
        }
        return dataStr;
    }
}
