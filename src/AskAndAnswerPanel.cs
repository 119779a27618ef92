/*
 * Main quiz screen. Init loads every question id from the local SQLite database once. Each
 * NewQuestion then raises the question counter, picks a random id, reads that row, puts the right
 * and wrong answers on the two buttons in random order and starts the looping question audio. A
 * click marks the chosen button, plays a result sound and 1.5 s later opens the success or failed
 * popup, whose closing calls NewQuestion again. The panel registers as a game-data and user
 * listener, so counters, balance and lucky-draw progress refresh as the shared session state
 * changes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AskAndAnswerPanel : MonoBehaviour, IUser,IGameData
{
    public Text UserBalanceTxt;
    public Text QuestionNumberTxt;
    public Text QuestionCorrectSizeTxt;

    public Slider QuestionContinuousCorrectProcess;
    public Text QuestionContinuousCorrectSizeTxt;
    public Text QuestionContinuousCorrectSizeProcessTxt;
    public Text WithdrawTip;

    public Text QuestionTxt;
    public Transform AnswerItem1;
    public Transform AnswerItem2;
    public AnswerSuccessView mAnswerSuccessView;
    public AnswerFailedView mAnswerFailedView;

    public DailyWithdrawView mDailyWithdrawView;
    public Text DailyWithdrawTxt;

    public Transform QuestionMode2Trans;
    public Image QuestionCharImg1;
    public Image QuestionCharImg2;
    public Image QuestionCharImg3;
    public Image QuestionCharImg4;
    public Image QuestionMarkImg;

    protected Text mAnswerItem1Txt;
    protected Text mAnswerItem2Txt;
    /// <summary>
    /// Set by UpdateQuestion to whichever button got the right answer; OnAnswerResult compares the
    /// clicked Transform against it.
    /// </summary>
    protected Transform mCurCorrectAnswerItem;

    /// <summary>
    /// Loaded once in Init, so rows added to the questions table later are not drawn until Init
    /// runs again.
    /// </summary>
    protected int[] mAllQuestionIds;

    /// <summary>
    /// Outcome of the last click, kept until the delayed DelayShowResult call reads it.
    /// </summary>
    protected bool mIsResultCorrect;

    /// <summary>
    /// True from a click until the result popup opens, so further clicks during the 1.5 s delay are
    /// ignored and each question is judged only once.
    /// </summary>
    protected bool mIsGotoResultPaneling = false;

    void Awake()
    {
        // Hidden from the first frame; ResetQuestion hides it again for every new question.
        QuestionMode2Trans.gameObject.SetActive(false);
    }

    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Order matters: the answer labels must be cached before ResetQuestion clears them, and the id
    /// list must be loaded before NewQuestion draws from it.
    /// </summary>
    protected void Init()
    {
        mAnswerItem1Txt = AnswerItem1.Find("txt_label").GetComponent<Text>();
        mAnswerItem2Txt = AnswerItem2.Find("txt_label").GetComponent<Text>();

        mAllQuestionIds = QueryAllQuestionIds();

        mAnswerSuccessView.SetVisible(false);
        mAnswerFailedView.SetVisible(false);
        ResetQuestion();
        NewQuestion();
        Singleton<SessionHelper>.singleton.AddGameDataListener(this);
        Singleton<SessionHelper>.singleton.AddUserListener(this);
        Reset();
    }

    /// <summary>
    /// Re-reads every counter from the session state, so SetVisible(true) brings all labels up to
    /// date after the panel was hidden.
    /// </summary>
    protected void Reset()
    {
        UserBalanceTxt.text = string.Format("{0}金币", Singleton<SessionHelper>.singleton.User.UserBalance);
        SetQuestionNumber(Singleton<SessionHelper>.singleton.GameData.CurQuestionNumber);
        SetQuestionCorrectSize(Singleton<SessionHelper>.singleton.GameData.CurCorrectSize);
        QuestionContinuousCorrectSizeTxt.text = Singleton<SessionHelper>.singleton.GameData.CurContinuousCorrectSize.ToString();
        UpdateLuckDrawInfo();
        SetDailyWithdraw(Singleton<SessionHelper>.singleton.GameData.DailyCorrectSize);
    }

    protected void OnServerInitialized()
    {

    }

    public void OnClickWithdrawProcessIconBtn()
    {
        AudioMgr.GetIns().PlayClickSound();
        // The number still needed is level minus progress; a level of 10 with 7 done gives 3.
        ToastManager.GetInstance().CreatToast(string.Format("还差{0}道题,即可获得金币", Singleton<SessionHelper>.singleton.GameData.CurLuckyDrawSizeLevel - Singleton<SessionHelper>.singleton.GameData.CurLuckyDrawSize));
    }

    public void OnClickWithdrawBtn()
    {
        AudioMgr.GetIns().PlayClickSound();
        Singleton<SessionHelper>.singleton.GameTabPanel.SelectTab(GameTabPanel.EGameTabType.Me);
    }


    public void OnClickDayilyWithdraw()
    {
        AudioMgr.GetIns().PlayClickSound();
        mDailyWithdrawView.SetVisible(true);
    }

    public void OnClickPiggyBankBtn()
    {
        AudioMgr.GetIns().PlayClickSound();
    }

    public void OnClickAnswerItem1()
    {
        AudioMgr.GetIns().PlayClickSound();
        OnAnswerResult(AnswerItem1);
    }

    public void OnClickAnswerItem2()
    {
        AudioMgr.GetIns().PlayClickSound();
        OnAnswerResult(AnswerItem2);
    }

    /// <summary>
    /// Only the clicked button's images change. The other button keeps its normal image, so a wrong
    /// click does not reveal the right answer.
    /// </summary>
    protected void OnAnswerResult(Transform targetAnswerItem)
    {
        if (mIsGotoResultPaneling)
        {
            return;
        }
        bool isCorrect = targetAnswerItem == mCurCorrectAnswerItem;
        var imgCorrectTrans = targetAnswerItem.Find("img_correct");
        var imgWrongTrans = targetAnswerItem.Find("img_wrong");
        var imgNormalTrans = targetAnswerItem.Find("img_normal");
        if (isCorrect)
        {
            imgCorrectTrans.gameObject.SetActive(true);
            imgWrongTrans.gameObject.SetActive(false);
            imgNormalTrans.gameObject.SetActive(false);
        }
        else
        {
            imgCorrectTrans.gameObject.SetActive(false);
            imgWrongTrans.gameObject.SetActive(true);
            imgNormalTrans.gameObject.SetActive(false);
        }
        mIsResultCorrect = isCorrect;
        mIsGotoResultPaneling = true;
        // StopQuestion also clears AudioMgr's play tag, which ends the question's repeat loop. The
        // result sound then plays on the same AudioSource.
        AudioMgr.GetIns().StopQuestion();
        AudioMgr.GetIns().PlayAnswerResult(isCorrect);
        // Invoke takes the method by name, so this string must match DelayShowResult exactly.
        Invoke("DelayShowResult", 1.5f);
    }

    /// <summary>
    /// Clicks are allowed again once the popup is open; the popup's buttons then call NewQuestion.
    /// </summary>
    protected void DelayShowResult()
    {
        if (mIsResultCorrect)
        {
            mAnswerSuccessView.SetVisible(true);
        }
        else
        {
            mAnswerFailedView.SetVisible(true);
        }
        mIsGotoResultPaneling = false;
    }

    /// <summary>
    /// Called from Init and from both result popups, so the question counter rises once per
    /// question shown.
    /// </summary>
    public void NewQuestion()
    {
        Singleton<SessionHelper>.singleton.GameData.UpCurQuestionNumber(1);
        var questionModel = RandomQuestionItem();
        var question = UpdateQuestion(questionModel);
        // play_url is lowercased and its .mp3 extension is stripped to form a Resources path, so
        // "Q12.MP3" becomes "q12". An empty or "0" value means no audio, and StopQuestion then
        // ends any loop left from the previous question.
        var path = question.play_url.ToLower();
        if (path != null && !path.Equals("") && !path.Equals("0"))
        {
            path = path.Replace(".mp3", "");
            // The clip replays every clip length plus 8 s until StopQuestion runs or another
            // question's audio starts.
            AudioMgr.GetIns().PlayQuestionAndIntervalLoop(path, 8f);
        }
        else
        {
            AudioMgr.GetIns().StopQuestion();
        }
    }

    protected QuestionModel UpdateQuestion(QuestionModel model)
    {
        ResetQuestion();
        QuestionTxt.text = model.desc;
        // With integer arguments the upper bound is exclusive, so val is 0 or 1. A 0 puts the
        // right answer on button 1.
        var val = Random.RandomRange(0, 2);
        if (val == 0)
        {
            mAnswerItem1Txt.text = model.answer;
            mAnswerItem2Txt.text = model.error_answer;
            mCurCorrectAnswerItem = AnswerItem1;
        }
        else
        {
            mAnswerItem1Txt.text = model.error_answer;
            mAnswerItem2Txt.text = model.answer;
            mCurCorrectAnswerItem = AnswerItem2;
        }
        return model;
    }

    /// <summary>
    /// Clears all text and puts both buttons back to their normal image, undoing the marks from the
    /// previous click.
    /// </summary>
    protected void ResetQuestion()
    {
        QuestionMode2Trans.gameObject.SetActive(false);
        QuestionTxt.text = "";
        mAnswerItem1Txt.text = "";
        mAnswerItem2Txt.text = "";
        ResetAnswerItem(AnswerItem1);
        ResetAnswerItem(AnswerItem2);
    }

    /// <summary>
    /// Each answer button needs children named img_correct, img_wrong and img_normal.
    /// </summary>
    protected void ResetAnswerItem(Transform anwserItem)
    {
        anwserItem.Find("img_correct").gameObject.SetActive(false);
        anwserItem.Find("img_wrong").gameObject.SetActive(false);
        anwserItem.Find("img_normal").gameObject.SetActive(true);
    }

    protected QuestionModel RandomQuestionItem()
    {
        // The integer range excludes the upper bound, so the index runs from 0 to Length-1.
        var index = Random.RandomRange(0, mAllQuestionIds.Length);
        return QueryQuestionItem(mAllQuestionIds[index]);
    }

    /// <summary>
    /// Reads the first matching row into a QuestionModel and returns null when no row matches.
    /// Every column is read as a string and id is parsed to int. The reader is closed in both
    /// cases.
    /// </summary>
    protected QuestionModel QueryQuestionItem(int questionId)
    {
        QuestionModel model = null;

        SqliteDbHelper dbHelper = new SqliteDbHelper("game.db");
        var reader = dbHelper.ExecuteQuery("select * from questions where question_id='" + questionId + "'");
        if (reader.Read())
        {
            model = new QuestionModel();
            model.desc = reader.GetString(reader.GetOrdinal("desc"));
            model.id = int.Parse(reader.GetString(reader.GetOrdinal("id")));
            model.question_id = reader.GetString(reader.GetOrdinal("question_id"));
            model.content_type = reader.GetString(reader.GetOrdinal("content_type"));
            model.answer = reader.GetString(reader.GetOrdinal("answer"));
            model.error_answer = reader.GetString(reader.GetOrdinal("error_answer"));
            model.play_url = reader.GetString(reader.GetOrdinal("play_url"));
        }
        reader.Close();

        return model;
    }

    /// <summary>
    /// Collects question_id values as strings, then parses each one. A non-numeric id makes
    /// int.Parse throw.
    /// </summary>
    protected int[] QueryAllQuestionIds()
    {
        var arr = new System.Collections.ArrayList();
        SqliteDbHelper dbHelper = new SqliteDbHelper("game.db");
        var reader = dbHelper.ExecuteQuery("select question_id from questions");
        while (reader.Read())
        {
            arr.Add(reader.GetString(reader.GetOrdinal("question_id")));
        }
        reader.Close();
        int[] ids = new int[arr.Count];
        for (int i = 0; i < arr.Count; i++)
        {
            ids[i] = int.Parse(arr[i].ToString());
        }
        return ids;
    }

    /// <summary>
    /// Hiding only deactivates the panel, and the listeners added in Init stay registered. Showing
    /// it calls Reset to resync every label.
    /// </summary>
    public void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        if (isVisible)
        {
            Reset();
        }
    }

    void IUser.OnUserBalanceChanged(int val)
    {
        UserBalanceTxt.text = string.Format("{0}金币", val);
    }

    void IUser.OnUserLVChanged(int val)
    {
    }

    void IGameData.OnCurQuestionNumberChanged(int val)
    {
        SetQuestionNumber(val);
    }

    /// <summary>
    /// The daily counter is refreshed along with the correct count, read from session state because
    /// no callback carries it here.
    /// </summary>
    void IGameData.OnCurCorrectSizeChanged(int val)
    {
        SetQuestionCorrectSize(val);
        SetDailyWithdraw(Singleton<SessionHelper>.singleton.GameData.DailyCorrectSize);
    }

    void IGameData.OnCurContinuousCorrectSizeChanged(int val)
    {
        QuestionContinuousCorrectSizeTxt.text = val.ToString();
    }

    void IGameData.OnCurLuckyDrawSizeChanged(int val)
    {
        UpdateLuckDrawInfo();
    }

    void IGameData.OnCurLuckyDrawSizeLevelChanged(int val)
    {
        UpdateLuckDrawInfo();
    }

    /// <summary>
    /// When the current level differs from the undrawn level, the bar shows full (undrawn level out
    /// of undrawn level). Otherwise it shows the current lucky-draw count. Example: undrawn level
    /// 10, current level 10 and count 4 give a slider of 0.4, the text "4/10" and a tip asking for
    /// 6 more. With a current level of 20 instead, the result is 1.0, "10/10" and the draw-ready
    /// tip.
    /// </summary>
    protected void UpdateLuckDrawInfo()
    {
        var curChangeCount = Singleton<SessionHelper>.singleton.GameData.CurLuckyDrawSizeLevel != Singleton<SessionHelper>.singleton.GameData.UnDrawLuckyDrawSizeLevel ? Singleton<SessionHelper>.singleton.GameData.UnDrawLuckyDrawSizeLevel : Singleton<SessionHelper>.singleton.GameData.CurLuckyDrawSize;
        QuestionContinuousCorrectProcess.value = (float)curChangeCount / Singleton<SessionHelper>.singleton.GameData.UnDrawLuckyDrawSizeLevel;
        QuestionContinuousCorrectSizeProcessTxt.text = string.Format("{0}/{1}", curChangeCount, Singleton<SessionHelper>.singleton.GameData.UnDrawLuckyDrawSizeLevel);
        SetWithdrawTipQuestionSize(Singleton<SessionHelper>.singleton.GameData.UnDrawLuckyDrawSizeLevel - curChangeCount);
    }

    public void SetQuestionNumber(int val)
    {
        // Rich text colours the number red inside the label.
        QuestionNumberTxt.text = string.Format("第<color=#fc3c3c>{0}</color>题", val);
    }

    public void SetQuestionCorrectSize(int val)
    {
        QuestionCorrectSizeTxt.text = string.Format("答对:<color=#fc3c3c>{0}</color>", val);
    }

    public void SetWithdrawTipQuestionSize(int val)
    {
        // Zero or less means the target is reached and shows the draw-ready message; otherwise the
        // tip shows how many answers are still needed.
        if (val <= 0)
        {
            WithdrawTip.text = string.Format("恭喜获得抽奖机会，快去<color=#fc3c3c>抽奖</color>吧", val);
        }
        else
        {
            WithdrawTip.text = string.Format("继续答对<color=#fc3c3c>{0}</color>道题，再次<color=#fc3c3c>抽奖</color>哦", val);
        }
    }

    /// <summary>
    /// The denominator is 100 until DailyCorrectSize passes 100 and 200 after that, matching the
    /// two tiers in DailyWithdrawView. For example, 150 shows "150/200" and exactly 100 shows
    /// "100/100".
    /// </summary>
    public void SetDailyWithdraw(int val)
    {
        int dailyWithdrawMaxVal = 100;
        if (Singleton<SessionHelper>.singleton.GameData.DailyCorrectSize > 100)
        {
            dailyWithdrawMaxVal = 200;
        }
        DailyWithdrawTxt.text = string.Format("{0}/{1}", val, dailyWithdrawMaxVal);
    }
}
