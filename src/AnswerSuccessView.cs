/*
 * Result popup shown after a correct answer, refreshing the user's balance text each time it is
 * made visible. Every button closes it through OnFinish, which adds one to the
 * consecutive-correct, correct and lucky-draw counts in the shared game data, hides the popup and
 * starts the next question on the linked question panel. The withdraw button first switches the
 * bottom bar to the Me tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnswerSuccessView : MonoBehaviour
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
        Reset();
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

    public void OnClickReceiveBtn()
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
        BalanceValueTxt.text = val.ToString() + "金币";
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

    protected void OnFinish()
    {
        // The counts are credited when the popup is dismissed, not when the answer was judged, so
        // they only rise once the player presses one of the buttons.
        Singleton<SessionHelper>.singleton.GameData.UpCurContinuousCorrectSize(1);
        Singleton<SessionHelper>.singleton.GameData.UpCurCorrectSize(1);
        Singleton<SessionHelper>.singleton.GameData.UpCurLuckyDrawSize(1);
        SetVisible(false);
        mAskAndAnswerPanel.NewQuestion();
    }

    protected void OnClose()
    {
    }
}
