/*
 * Drives the game end to end through the Game helper: each PlayThroughTests case builds a new
 * scene and session, advances player time, clicks by hierarchy path, then checks what is shown,
 * what was printed to standard output, or lines of the Player.Screen dump. RuleTests instead reach
 * into single classes (GameData, AskAndAnswerPanel, ToastManager and the task and daily rows) to
 * pin numeric rules such as level raising, listener order, the daily target and clamping. Every
 * test starts with a new Game or with Player.NewScene on a new folder, so each begins from a fresh
 * persistent folder; only Progress_SavedByOneStart_IsLoadedByTheNext reuses one on purpose.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game;

public class PlayThroughTests
{
    [Fact]
    public void Launch_SplashLeadsToConsent_WhoseButtonsOpenLinksAndQuit()
    {
        var game = new Game();
        Assert.True(game.Shows("Canvas/FlashPanel"));
        // Waiting 2.9 and then 0.1 seconds shows that the consent panel is still hidden just
        // before three seconds of player time and is reachable at three, because each Click
        // asserts that Player.Click returned null.
        game.Wait(2.9f);
        Assert.False(game.Shows("Canvas/PrimatePanel"));
        game.Wait(0.1f).Click("Canvas/PrimatePanel/PrivacyBtn").Click("Canvas/PrimatePanel/AgreementBtn");
        Assert.False(game.Shows("Canvas/FlashPanel"));
        Assert.Contains("[url] https://static.example/h5/app/privacy.html\n", game.Printed);
        Assert.Contains("[url] https://static.example/h5/app/agreement.html\n", game.Printed);
        // IgnoreBtn quits, so the quit marker must be the last thing printed and Player.HasQuit
        // must be set.
        game.Click("Canvas/PrimatePanel/IgnoreBtn");
        Assert.EndsWith("[quit]\n", game.Printed);
        Assert.True(Player.HasQuit);
    }

    [Fact]
    public void Consent_LeadsThroughAdAndLoginIntoTheGame()
    {
        var game = new Game().Wait(3).Click("Canvas/PrimatePanel/AgreeBtn");
        Assert.True(game.Shows("Canvas/AdPanel"));
        game.Wait(3);
        Assert.False(game.Shows("Canvas/AdPanel"));
        Assert.True(game.Shows("Canvas/LoginPanel"));
        // Neither consent nor the ad initialises the SDK; only the login click prints the InitSDK
        // line.
        Assert.DoesNotContain("[sdk]", game.Printed);
        game.Click("Canvas/LoginPanel/LoginBtn");
        Assert.True(game.Shows("Canvas/GamePanel"));
        Assert.Contains("[sdk] InitSDK\n", game.Printed);

        // Skipped, then logged in before the ad's timer runs out: the timer changes nothing.
        game = new Game().Wait(3).Click("Canvas/PrimatePanel/AgreeBtn").Click("Canvas/AdPanel/SkipBtn");
        Assert.True(game.Shows("Canvas/LoginPanel"));
        // The Wait(3) lets the ad's three-second timer run out after login, and the login panel
        // must stay hidden and the game panel shown.
        game.Click("Canvas/LoginPanel/LoginBtn").Wait(3);
        Assert.False(game.Shows("Canvas/LoginPanel"));
        Assert.True(game.Shows("Canvas/GamePanel"));
    }

    [Fact]
    public void Quiz_ShowsAQuestionFromTheDatabase_ReadsItOutAgainUntilAnswered()
    {
        // Login waits three seconds, agrees, skips the ad and logs in, so the first question is
        // already on screen.
        var game = new Game().Login();
        var question = game.Question();
        var labels = new[] { game.Label(Quiz + "AnswerItem1/txt_label"), game.Label(Quiz + "AnswerItem2/txt_label") };
        // The two items show the row's answer and wrong answer in either order, so both sides are
        // sorted before comparing.
        Assert.Equal(question.Take(2).OrderBy(label => label), labels.OrderBy(label => label));
        Assert.Contains("QuestionNumberTxt \"第1题\"", game.Screen);
        // The expected sound line is the play_url column lowercased with its .mp3 suffix dropped,
        // under the read-out sound folder.
        var sound = "[audio] Sounds/读题音效/" + question[2].ToLower().Replace(".mp3", "") + "\n";
        int Played() => Regex.Matches(game.Printed, Regex.Escape(sound)).Count;
        Assert.Equal(1, Played());
        // 0.5 + 8 - 0.1 = 8.4 seconds brings no second read-out, and 0.2 more, 8.6 seconds in
        // total, brings exactly one. After an answer, 20 seconds bring none.
        game.Wait(0.5f + 8 - 0.1f);
        Assert.Equal(1, Played());
        game.Wait(0.2f);
        Assert.Equal(2, Played());
        game.Answer(true).Wait(20);
        Assert.Equal(2, Played());
    }

    [Fact]
    public void Answering_RightCountsOnContinue_WrongBreaksTheStreak()
    {
        var game = new Game().Login();
        // The right-answer sound plays at once, but the success view is still hidden at 1.4
        // seconds and appears at 1.5, which is the delay Answer waits for.
        game.Click(game.Item(true)).Wait(1.4f);
        Assert.Contains("[audio] Sounds/其它音效/答题正确音效\n", game.Printed);
        Assert.False(game.Shows(Quiz + "AnswerSuccessView"));
        game.Wait(0.1f);
        Assert.True(game.Shows(Quiz + "AnswerSuccessView"));
        // While the success view is open the balance already reads 100 but the correct count is
        // still 0; only ContinueBtn counts the answer.
        Assert.Contains("BalanceValueTxt \"100金币\"", game.Screen);
        Assert.Contains("答对:0", game.Screen);
        game.Click(Quiz + "AnswerSuccessView/ContinueBtn");
        Assert.False(game.Shows(Quiz + "AnswerSuccessView"));
        foreach (var line in new[] { "答对:1\"", "QuestionContinuousCorrectSizeTxt \"1\"", "DailyWithdrawTxt \"1/100\"", "ProcessTxt \"1/10000\"", "\"第2题\"" })
        {
            Assert.Contains(line, game.Screen);
        }

        // A wrong answer resets the streak to 0 after its continue button, yet still moves on to
        // question 3.
        game.Answer(false);
        Assert.Contains("[audio] Sounds/其它音效/答题错误音效\n", game.Printed);
        Assert.True(game.Shows(Quiz + "AnswerFailedView"));
        game.Click(Quiz + "AnswerFailedView/ContinueBtn");
        Assert.False(game.Shows(Quiz + "AnswerFailedView"));
        Assert.Contains("QuestionContinuousCorrectSizeTxt \"0\"", game.Screen);
        Assert.Contains("\"第3题\"", game.Screen);
    }

    [Fact]
    public void WithdrawProgressIcon_ShowsToastsThatStackFadeAndGo()
    {
        var game = new Game().Login().Click(Quiz + "WithdrawProcessIconBtn");
        Assert.Contains("Toast\n      Text \"还差10000道题,即可获得金币\"", game.Screen);
        var first = Player.Find("Canvas/ToastManager/Toast");
        // A second click one second later adds Toast#2 at y 0 and pushes the first toast up to
        // 200. By then, 1.3 seconds after it appeared, the first toast's text alpha has dropped
        // below 0.6.
        game.Wait(1).Click(Quiz + "WithdrawProcessIconBtn").Wait(0.3f);
        Assert.True(first.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().color.a < 0.6f);
        Assert.Equal(200, first.transform.localPosition.y, 1);
        Assert.Equal(0, Player.Find("Canvas/ToastManager/Toast#2").transform.localPosition.y);
        // Player.Find returns null once a toast is destroyed, so these checks show the second
        // toast gone 2.1 seconds after the first click, and every toast gone by 3.1.
        game.Wait(0.8f);
        Assert.Null(Player.Find("Canvas/ToastManager/Toast#2"));
        game.Wait(1);
        Assert.Null(Player.Find("Canvas/ToastManager/Toast"));
    }

    [Fact]
    public void DailyWithdraw_ShowsBothTargetsUndone_AndCloses()
    {
        var game = new Game().Login().Click(Quiz + "DailyWithdrawBtn");
        var view = Quiz + "DailyWithdrawView/DailyWithdrawItem";
        // Both daily targets, 100 and 200, start at 0 correct, marked undone with the disabled
        // image shown.
        Assert.Contains("NumberTxt \"0/100\"", game.Screen);
        Assert.Contains("NumberTxt \"0/200\"", game.Screen);
        foreach (var item in new[] { view + "1/", view + "2/" })
        {
            Assert.Equal("未完成", game.Label(item + "StateTxt"));
            Assert.True(game.Shows(item + "DisableImg"));
            Assert.False(game.Shows(item + "NormalImg"));
        }
        game.Click(Quiz + "DailyWithdrawView/CloseBtn");
        Assert.False(game.Shows(Quiz + "DailyWithdrawView"));
    }

    [Fact]
    public void Tabs_SwitchByTogglesAndWithdrawButtons_AndTheTabOnShowsAgain()
    {
        var game = new Game().Login().Click(Tabs + "TaskTab");
        Assert.True(game.Shows("Canvas/GamePanel/TaskPanel"));
        Assert.False(game.Shows("Canvas/GamePanel/AskAndAnswerPanel"));
        game.Click(Tabs + "MeTab");
        Assert.True(game.Shows("Canvas/GamePanel/MePanel"));
        Assert.False(game.Shows("Canvas/GamePanel/TaskPanel"));
        // The quiz panel's WithdrawBtn switches to the Me panel just as the Me tab does.
        game.Click(Tabs + "QuizTab").Click(Quiz + "WithdrawBtn");
        Assert.True(game.Shows("Canvas/GamePanel/MePanel"));
        Assert.False(game.Shows("Canvas/GamePanel/AskAndAnswerPanel"));
        // Toggle.Click on a toggle that is already on in its group still notifies true, so this
        // click brings the quiz panel back whichever toggle the withdraw button left on.
        game.Click(Tabs + "QuizTab");
        Assert.True(game.Shows("Canvas/GamePanel/AskAndAnswerPanel"));
        Assert.False(game.Shows("Canvas/GamePanel/MePanel"));
        Assert.True(game.Shows(Tabs + "QuizTab/img_selected"));

        // The success view's WithdrawBtn also leads to the Me panel.
        game.Answer(true).Click(Quiz + "AnswerSuccessView/WithdrawBtn");
        Assert.True(game.Shows("Canvas/GamePanel/MePanel"));
    }

    [Fact]
    public void TaskTab_ShowsNextWithdrawalAndTaskRows_TheirButtonsWork()
    {
        var game = new Game().Login().Click(Tabs + "TaskTab");
        var grid = "Canvas/GamePanel/TaskPanel/TaskList/Grid/";
        Assert.Contains("Tip1 \"距离下一次提现还差10000道题\"", game.Screen);
        Assert.Contains("TaskTip \"累计答对3道题\"", game.Screen);
        Assert.Contains("SliderTxt \"0/3\"", game.Screen);
        Assert.Contains("TaskTip \"累计答对100道题\"", game.Screen);
        game.Click(grid + "TaskNextWithDrawItem/WithdrawBtn");
        Assert.Contains("Text \"还差10000道题,即可提现\"", game.Screen);
        game.Click(grid + "TaskContinueCorrectItem/DoBtn");
        Assert.True(game.Shows("Canvas/GamePanel/AskAndAnswerPanel"));

        // Three counted right answers lower the questions left before a withdrawal from 10000 to
        // 9997. The three-answer row reaches 3/3 and swaps DoBtn for ReceiveRewardBtn, while the
        // ten-answer row reads 3/10.
        game.AnswerRight().AnswerRight().AnswerRight().Click(Tabs + "TaskTab");
        Assert.Contains("Tip1 \"距离下一次提现还差9997道题\"", game.Screen);
        Assert.Contains("SliderTxt \"3/3\"", game.Screen);
        Assert.True(game.Shows(grid + "TaskContinueCorrectItem/ReceiveRewardBtn"));
        Assert.False(game.Shows(grid + "TaskContinueCorrectItem/DoBtn"));
        Assert.Contains("SliderTxt \"3/10\"", game.Screen);
    }

    [Fact]
    public void MeTab_ShowsTheAccount_AndChoosesAnAmount()
    {
        var game = new Game().Login().Click(Tabs + "MeTab");
        var grid = "Canvas/GamePanel/MePanel/CustomWithdrawView/Grid/CustomWithdrawItem";
        foreach (var line in new[] { "IdValueTxt \"DSFWEE32k32k3k32\"", "BalanceValueTxt \"100金币\"", "LevelValueTxt \"1\"", "\"50金币\"", "\"300金币\"", "\"1000金币\"", "ProcessTxt \"100%\"", "CustomWithdrawPrcess [1]", "满足50金币" })
        {
            Assert.Contains(line, game.Screen);
        }
        // A path without a suffix is the first amount item and "#2" the second. The first item
        // starts selected.
        Assert.True(game.Shows(grid + "/SelectedImg"));
        game.Click(grid + "#2");
        // A balance of 100 against a target of 300 gives 100 / 300 = 33.33%, where the first
        // target of 50 showed 100%. Selecting the second item deselects the first.
        Assert.Contains("ProcessTxt \"33.33%\"", game.Screen);
        Assert.Contains("WithdrawConditionTxt \"提现条件: 余额满足300金币\"", game.Screen);
        Assert.True(game.Shows(grid + "#2/SelectedImg"));
        Assert.False(game.Shows(grid + "/SelectedImg"));
        game.Click("Canvas/GamePanel/MePanel/CustomWithdrawView/WithdrawNowBtn");
        Assert.Contains("Text \"还差10000道题,即可提现\"", game.Screen);
    }

    [Fact]
    public void Settings_OpenLinksAndAboutUs_AndGoBack()
    {
        var config = "Canvas/GamePanel/MePanel/ConfigView/";
        var game = new Game().Login().Click(Tabs + "MeTab").Click("Canvas/GamePanel/MePanel/ConfigBtn");
        Assert.True(game.Shows(config + "BackBtn"));
        game.Click(config + "PolicyBtn").Click(config + "PrivacyBtn").Click(config + "AboutUsBtn");
        Assert.Contains("[url] https://static.example/h5/quiz/agreement.html\n", game.Printed);
        Assert.Contains("[url] https://static.example/h5/quiz/privacy.html\n", game.Printed);
        Assert.True(game.Shows(config + "AboutUsView"));
        game.Click(config + "AboutUsView/BackBtn");
        Assert.False(game.Shows(config + "AboutUsView"));
        game.Click(config + "BackBtn");
        Assert.False(game.Shows(config + "BackBtn"));
        Assert.True(game.Shows("Canvas/GamePanel/MePanel"));
    }

    [Fact]
    public void Progress_SavedByOneStart_IsLoadedByTheNext()
    {
        // The restart on the same folder shows the saved counts and question 3, one past the
        // question 2 shown when the first start stopped.
        var first = new Game().Login();
        Assert.Contains("答对:0\"", first.Screen);
        first.AnswerRight();
        var next = new Game(first.Folder).Login();
        foreach (var line in new[] { "答对:1\"", "QuestionContinuousCorrectSizeTxt \"1\"", "DailyWithdrawTxt \"1/100\"", "ProcessTxt \"1/10000\"", "\"第3题\"" })
        {
            Assert.Contains(line, next.Screen);
        }
    }

    [Fact]
    public void AnswerItem_ShrinksWhilePressed_AndReturns()
    {
        // Click runs one frame, so the pressed item has already shrunk below scale 1, and it is
        // back at exactly 1 after 0.2 seconds.
        var game = new Game().Login().Click(Quiz + "AnswerItem1");
        var item = Player.Find(Quiz + "AnswerItem1").transform;
        Assert.True(item.localScale.x < 1);
        game.Wait(0.2f);
        Assert.Equal(1, item.localScale.x);
    }

    [Fact]
    public void ShowToast_ReachesAndroidsToastOnTheUIThread()
    {
        var game = new Game();
        // The expected lines are the whole output, empty lines dropped: the activity is fetched
        // and the call posted to the UI thread, then the activity is fetched again inside that
        // call to make and show the toast with LENGTH_SHORT, printed as 0.
        TalriZo.ToastUtils.showToast("你好");
        Assert.Equal(new[]
        {
            "[android] com.unity3d.player.UnityPlayer.currentActivity()",
            "[android] currentActivity.runOnUiThread(AndroidJavaRunnable)",
            "[android] com.unity3d.player.UnityPlayer.currentActivity()",
            "[android] android.widget.Toast.LENGTH_SHORT()",
            "[android] android.widget.Toast.makeText(currentActivity, 你好, 0)",
            "[android] makeText.show()",
        }, game.Printed.Split('\n').Where(line => line != ""));
    }
}

public class RuleTests
{
    /// <summary>
    /// Appends itself to the shared Calls list on each correct-count change, can remove itself from
    /// RemoveFrom during that call, and keeps the last lucky-draw level it was told.
    /// </summary>
    class Listener : IGameData
    {
        public List<Listener> Calls;
        public List<IGameData> RemoveFrom;
        public int Level;

        public void OnCurQuestionNumberChanged(int val) { }
        public void OnCurContinuousCorrectSizeChanged(int val) { }
        public void OnCurLuckyDrawSizeChanged(int val) { }
        public void OnCurLuckyDrawSizeLevelChanged(int val) { Level = val; }

        /// <summary>
        /// Removing itself from the list GameData is walking through must not skip or fail the
        /// other listeners, which the test below checks.
        /// </summary>
        public void OnCurCorrectSizeChanged(int val)
        {
            Calls.Add(this);
            RemoveFrom?.Remove(this);
        }
    }

    [Fact]
    public void LuckyDraw_ReachingTheLevel_RaisesItAndResetsTheCount()
    {
        Player.NewScene(NewFolder(), 1);
        var listener = new Listener();
        // Level 10000 with a count of 9990 sets up the boundary cases traced below.
        var data = new GameData(new List<IGameData> { listener }) { CurLuckyDrawSizeLevel = 10000, CurLuckyDrawSize = 9990 };
        // 9990 + 9 = 9999 stays below the level, so the count is returned and the level is
        // unchanged.
        Assert.Equal(9999, data.UpCurLuckyDrawSize(9));
        Assert.Equal(10000, data.CurLuckyDrawSizeLevel);
        // 9999 + 1 reaches the level of 10000, so the count resets to 0 and the level rises by
        // 10000 to 20000.
        Assert.Equal(0, data.UpCurLuckyDrawSize(1));
        Assert.Equal(20000, data.CurLuckyDrawSizeLevel);
        // The surplus over the level is dropped, not carried.
        data.CurLuckyDrawSize = 19995;
        // 19995 + 10 = 20005 passes 20000: the count becomes 0, not 5, and the new level of 30000
        // is also saved to PlayerPrefs.
        Assert.Equal(0, data.UpCurLuckyDrawSize(10));
        Assert.Equal(30000, PlayerPrefs.GetInt("CurLuckyDrawSizeLevel", 0));
        // A new undrawn level tells level listeners the current level.
        data.UnDrawLuckyDrawSizeLevel = 10000;
        Assert.Equal(30000, listener.Level);
    }

    [Fact]
    public void Listeners_AreCalledLastAddedFirst_AndMayRemoveThemselves()
    {
        Player.NewScene(NewFolder(), 1);
        var listeners = new List<IGameData>();
        var calls = new List<Listener>();
        var first = new Listener { Calls = calls };
        var second = new Listener { Calls = calls, RemoveFrom = listeners };
        var third = new Listener { Calls = calls };
        listeners.AddRange(new[] { first, second, third });
        // The second listener removes itself from this same list, which is the list GameData
        // notifies.
        var data = new GameData(listeners);
        data.UpCurCorrectSize(1);
        // Notification runs from the last added listener to the first, so the removal by the
        // second listener leaves the first still to be called.
        Assert.Equal(new[] { third, second, first }, calls);
        calls.Clear();
        data.UpCurCorrectSize(1);
        // The second listener is gone from the next notification, and the other two keep their
        // order.
        Assert.Equal(new[] { third, first }, calls);
    }

    [Fact]
    public void DailyTarget_Is200OnlyAboveAHundred()
    {
        var game = new Game().Login();
        var quiz = Player.Find("Canvas/GamePanel/AskAndAnswerPanel").GetComponent<AskAndAnswerPanel>();
        // The stored daily count and the argument are both set, so 100 keeps the target at 100 and
        // 101 switches it to 200.
        SessionHelper.singleton.GameData.DailyCorrectSize = 100;
        quiz.SetDailyWithdraw(100);
        Assert.Equal("100/100", game.Label(Quiz + "DailyWithdrawTxt"));
        SessionHelper.singleton.GameData.DailyCorrectSize = 101;
        quiz.SetDailyWithdraw(101);
        Assert.Equal("101/200", game.Label(Quiz + "DailyWithdrawTxt"));
    }

    [Fact]
    public void ToastBox_FitsShortText_AndWrapsLongTextAtTenCharacters()
    {
        new Game();
        // Four characters fit a 300 by 150 box. 25 characters make three lines of at most ten and
        // give 600 by 250.
        ToastManager.GetInstance().CreatToast("abcd");
        ToastManager.GetInstance().CreatToast(new string('字', 25));
        var size = Player.Find("Canvas/ToastManager/Toast").GetComponent<ToastHandler>().image.rectTransform.sizeDelta;
        Assert.Equal(new[] { 300f, 150f }, new[] { size.x, size.y });
        size = Player.Find("Canvas/ToastManager/Toast#2").GetComponent<ToastHandler>().image.rectTransform.sizeDelta;
        Assert.Equal(new[] { 600f, 250f }, new[] { size.x, size.y });
    }

    [Fact]
    public void Progress_PastTheGoal_ShowsTheGoal()
    {
        var game = new Game().Login().Click(Tabs + "TaskTab");
        var row = "Canvas/GamePanel/TaskPanel/TaskList/Grid/TaskContinueCorrectItem";
        // A count of 12 against a goal of 10 is shown as 10/10 and still offers the reward button.
        // The daily row likewise caps 130 at 100, inside a colour tag.
        Player.Find(row).GetComponent<TaskContinueCorrectItem>().SetProcess(12, 10);
        Assert.Contains("SliderTxt \"10/10\"", game.Screen);
        Assert.True(game.Shows(row + "/ReceiveRewardBtn"));
        var daily = Quiz + "DailyWithdrawView/DailyWithdrawItem1";
        Player.Find(daily).GetComponent<DailyWithdrawItem>().SetNumber(130, 100);
        Assert.Equal("<color=#fc3c3c>100</color>/100", game.Label(daily + "/NumberTxt"));
    }
}
