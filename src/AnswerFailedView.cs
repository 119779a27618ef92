/*
 * Result popup shown after a wrong answer, displaying the user's balance each time it is made
 * visible. Each of its three buttons closes it through OnFinish, which zeroes the
 * consecutive-correct count in the shared game data, hides the popup and asks the linked question
 * panel for the next question. The withdraw button first switches the bottom bar to the Me tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnswerFailedView : MonoBehaviour
{
    public Text BalanceValueTxt;

    public AskAndAnswerPanel mAskAndAnswerPanel;

    void Awake()
    {

    }

    void Start()
    {
        Init();
    }

    void Init()
    {

    }

    void Reset()
    {
        SetUserBalanceValue(Singleton<SessionHelper>.singleton.User.UserBalance);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickWithdrawBtn()
    {
        AudioMgr.GetIns().PlayClickSound();
        Singleton<SessionHelper>.singleton.GameTabPanel.SelectTab(GameTabPanel.EGameTabType.Me);
        OnFinish();
    }

    public void OnClickBringBackBtn()
    {
        AudioMgr.GetIns().PlayClickSound();
        OnFinish();
    }

    public void OnClickContinueBtn()
    {
        AudioMgr.GetIns().PlayClickSound();
        OnFinish();
    }

    public void SetUserBalanceValue(int val)
    {
        // The integer balance is followed by the coin suffix, so 120 shows as "120金币".
        BalanceValueTxt.text = val.ToString() + "金币";
    }

    public void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        if (!isVisible)
        {
            OnClose();
        }
        else
        {
            Reset();
        }
    }

    protected void OnFinish()
    {
        // The streak resets whichever button closed the popup, including the withdraw button.
        Singleton<SessionHelper>.singleton.GameData.CurContinuousCorrectSize = 0;
        SetVisible(false);
        mAskAndAnswerPanel.NewQuestion();
    }

    protected void OnClose()
    {
    }
}
