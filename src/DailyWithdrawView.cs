/*
 * Popup listing two daily tiers with totals of 100 and 200, filled from the session's daily
 * correct count and per-tier finish flags. Reset fills it in Awake and again on each
 * SetVisible(true), so it reflects the latest counts whenever it opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyWithdrawView : MonoBehaviour
{
    public DailyWithdrawItem DailyWithdrawItem1;
    public DailyWithdrawItem DailyWithdrawItem2;

    void Awake()
    {
        Init();
    }

    protected void Init()
    {
        Reset();
    }

    void Reset()
    {
        DailyWithdrawItem1.SetNumber(Singleton<SessionHelper>.singleton.GameData.DailyCorrectSize, 100);
        DailyWithdrawItem1.SetFinishState(Singleton<SessionHelper>.singleton.GameData.DailyWithdrawFinish1);
        // A tier is disabled until its total is reached, and disabled again once it is finished. A
        // count of 150 enables tier 1 if it is unfinished and keeps tier 2 disabled.
        DailyWithdrawItem1.SetDisableState(Singleton<SessionHelper>.singleton.GameData.DailyCorrectSize < 100 ||
            Singleton<SessionHelper>.singleton.GameData.DailyWithdrawFinish1);
        DailyWithdrawItem2.SetNumber(Singleton<SessionHelper>.singleton.GameData.DailyCorrectSize, 200);
        DailyWithdrawItem2.SetFinishState(Singleton<SessionHelper>.singleton.GameData.DailyWithdrawFinish2);
        DailyWithdrawItem2.SetDisableState(Singleton<SessionHelper>.singleton.GameData.DailyCorrectSize < 200 ||
            Singleton<SessionHelper>.singleton.GameData.DailyWithdrawFinish2);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickCloseBtn()
    {
        SetVisible(false);
        OnClose();
    }

    public void SetVisible(bool isVisible)
    {
        if (!isVisible)
        {
            OnClose();
        }
        else
        {
            Reset();
        }
        gameObject.SetActive(isVisible);
    }

    protected void OnClose()
    {
    }
}
