// Stand-in for the phone billing SDK's CmBillingAndroid, with the members the game calls. There is
// no operator to bill: every payment fails ("2"), unless a test's own call has set it to pay.
using UnityEngine;

public class CmBillingAndroid
{
    static CmBillingAndroid instance;
    bool pays;

    public static CmBillingAndroid Instance
    {
        get
        {
            if (instance == null) instance = new CmBillingAndroid();
            return instance;
        }
    }

    /// <summary>For a test alone: whether the next payments succeed.</summary>
    public void SetPaysForTest(bool paid)
    {
        pays = paid;
    }

    public void InitializeApp()
    {
    }

    /// <summary>The phone's music setting: on.</summary>
    public bool IsMusicEnabled()
    {
        return true;
    }

    public void ShowMoreGames()
    {
        Debug.Log("CmBillingAndroid: the store would open its list of games here");
    }

    public void ExitWithUI()
    {
        Application.Quit();
    }

    /// <summary>Answers through the named object's callback with "paycode|status": 1 paid, 2 failed.</summary>
    public void DoBilling(bool useSms, bool isRepeated, string paycode, string extra, string gameObjectName, string callbackMethodName)
    {
        GameObject.Find(gameObjectName).SendMessage(callbackMethodName, paycode + "|" + (pays ? "1" : "2"));
    }
}
