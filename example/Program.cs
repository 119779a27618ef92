/*
 * Builds the game's whole UI tree in code and then drives it from standard input, one command per
 * line. Scene.Build hangs every panel, view and prefab template under an inactive "Canvas" root.
 * It sets each component field and button listener before the root is activated, so, as in Unity,
 * no Awake or Start can run before the fields it reads are set. Program.Main then runs the player
 * a frame at a time, with an extra frame after each command. Objects are addressed by name paths
 * such as "Canvas/GamePanel/Tabs/TaskTab", so the names given here are the paths that commands
 * use.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as Unity would load it: every field that the scripts read is
/// set, every click handler is on a button, and the prefabs wait under a hidden holder.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Returns the root so that a caller can inspect the tree. Each helper below adds a child named
    /// as given, so each object's path is its chain of names from "Canvas".
    /// </summary>
    public static GameObject Build()
    {
        var canvas = new GameObject("Canvas");
        // Kept inactive until the end of Build, so that no component wakes while its fields are
        // still unset.
        canvas.SetActive(false);
        // An inactive holder for templates. The templates themselves are created active, so a copy
        // placed under a shown parent is shown at once, while the templates are never woken or
        // drawn.
        var prefabs = Node("Prefabs", canvas, false);
        // Main sits on the root itself. Its panel transform fields are filled below, before the
        // canvas is shown.
        var main = canvas.AddComponent<Main>();

        var audio = Node("AudioMgr", canvas);
        var click = audio.AddComponent<AudioSource>();
        // Load gives null when the clip isn't found, and the source then simply has no clip.
        click.clip = Resources.Load<AudioClip>("Sounds/其它音效/点击音效");
        audio.AddComponent<AudioMgr>().mClickAudioSource = click;

        main.mFlashPanelTrans = Add<FlashPanel>("FlashPanel", canvas).transform;
        var ad = Add<AdPanel>("AdPanel", canvas);
        // The button is a child of the panel, so its click path is "Canvas/AdPanel/SkipBtn".
        Btn("SkipBtn", ad.gameObject, ad.OnClickSkipBtn);
        main.mAdPanelTrans = ad.transform;
        var primate = Add<PrimatePanel>("PrimatePanel", canvas);
        // Handler names such as OnClickArgeeBtn are used exactly as the panel class declares them.
        Btn("AgreeBtn", primate.gameObject, primate.OnClickArgeeBtn);
        Btn("IgnoreBtn", primate.gameObject, primate.OnClickIgnoreBtn);
        Btn("PrivacyBtn", primate.gameObject, primate.OnClickItem1);
        Btn("AgreementBtn", primate.gameObject, primate.OnClickItem2);
        main.mPrimateTrans = primate.transform;
        var login = Add<LoginPanel>("LoginPanel", canvas);
        Btn("LoginBtn", login.gameObject, login.OnClickLoginBtn);
        main.mLoginPanelTrans = login.transform;

        // The GameTabPanel component lives on an object named "GamePanel", and that name is the
        // one paths use.
        var tabs = Add<GameTabPanel>("GamePanel", canvas);
        main.mGamePanelTrans = tabs.transform;
        tabs.mBottomToolsGroup = Add<ToggleGroup>("Tabs", tabs.gameObject);
        // Only the first tab starts on, so the group begins with exactly one selected toggle.
        tabs.mAskAndAnswerTabItem = Tab("QuizTab", tabs.mBottomToolsGroup, true);
        tabs.mTaskTabItem = Tab("TaskTab", tabs.mBottomToolsGroup, false);
        tabs.mMeTabItem = Tab("MeTab", tabs.mBottomToolsGroup, false);
        tabs.mAskAndAnswerPanel = Quiz(tabs.gameObject);
        // Tasks and Me also put their list item templates under the hidden prefabs holder.
        tabs.mTaskPanel = Tasks(tabs.gameObject, prefabs);
        tabs.mMePanel = Me(tabs.gameObject, prefabs);

        // The toast's Image is on its root and its Text on a child named "Text".
        var toast = Add<ToastHandler>("Toast", prefabs);
        toast.image = toast.gameObject.AddComponent<Image>();
        toast.text = Add<Text>("Text", toast.gameObject);
        // ToastManager gets the template here. It learns its static instance in its own Awake,
        // when the canvas is activated.
        Add<ToastManager>("ToastManager", canvas).mToastPrefab = toast.gameObject;

        // Activating last wakes the whole finished tree at once.
        canvas.SetActive(true);
        return canvas;
    }

    /// <summary>
    /// Names such as "WithdrawBtn" and "ContinueBtn" repeat under different parents. Paths stay
    /// unique because Find matches one segment at a time, and "#2" is only needed among same-named
    /// siblings.
    /// </summary>
    static AskAndAnswerPanel Quiz(GameObject game)
    {
        var quiz = Add<AskAndAnswerPanel>("AskAndAnswerPanel", game);
        var panel = quiz.gameObject;
        quiz.UserBalanceTxt = Add<Text>("UserBalanceTxt", panel);
        quiz.QuestionNumberTxt = Add<Text>("QuestionNumberTxt", panel);
        quiz.QuestionCorrectSizeTxt = Add<Text>("QuestionCorrectSizeTxt", panel);
        quiz.QuestionContinuousCorrectSizeTxt = Add<Text>("QuestionContinuousCorrectSizeTxt", panel);
        Btn("WithdrawProcessIconBtn", panel, quiz.OnClickWithdrawProcessIconBtn);
        quiz.QuestionContinuousCorrectProcess = Add<Slider>("QuestionContinuousCorrectProcess", panel);
        quiz.QuestionContinuousCorrectSizeProcessTxt = Add<Text>("QuestionContinuousCorrectSizeProcessTxt", panel);
        quiz.WithdrawTip = Add<Text>("WithdrawTip", panel);
        Btn("WithdrawBtn", panel, quiz.OnClickWithdrawBtn);
        quiz.DailyWithdrawTxt = Add<Text>("DailyWithdrawTxt", panel);
        Btn("DailyWithdrawBtn", panel, quiz.OnClickDayilyWithdraw);
        Btn("PiggyBankBtn", panel, quiz.OnClickPiggyBankBtn);
        quiz.QuestionTxt = Add<Text>("QuestionTxt", panel);
        // A bare node whose only purpose is to carry the transform that the panel shows or hides
        // as a group.
        var mode2 = Node("QuestionMode2", panel);
        quiz.QuestionMode2Trans = mode2.transform;
        quiz.QuestionCharImg1 = Add<Image>("QuestionCharImg1", mode2);
        quiz.QuestionCharImg2 = Add<Image>("QuestionCharImg2", mode2);
        quiz.QuestionCharImg3 = Add<Image>("QuestionCharImg3", mode2);
        quiz.QuestionCharImg4 = Add<Image>("QuestionCharImg4", mode2);
        quiz.QuestionMarkImg = Add<Image>("QuestionMarkImg", mode2);
        quiz.AnswerItem1 = AnswerItem("AnswerItem1", panel, quiz.OnClickAnswerItem1);
        quiz.AnswerItem2 = AnswerItem("AnswerItem2", panel, quiz.OnClickAnswerItem2);

        // Both result views start hidden and hold a back reference to the quiz panel that owns
        // them.
        var success = Add<AnswerSuccessView>("AnswerSuccessView", panel, false);
        success.mAskAndAnswerPanel = quiz;
        success.BalanceValueTxt = Add<Text>("BalanceValueTxt", success.gameObject);
        Btn("WithdrawBtn", success.gameObject, success.OnClickWithdrawBtn);
        Btn("ReceiveBtn", success.gameObject, success.OnClickReceiveBtn);
        Btn("ContinueBtn", success.gameObject, success.OnClickContinueBtn);
        quiz.mAnswerSuccessView = success;
        var failed = Add<AnswerFailedView>("AnswerFailedView", panel, false);
        failed.mAskAndAnswerPanel = quiz;
        failed.BalanceValueTxt = Add<Text>("BalanceValueTxt", failed.gameObject);
        Btn("WithdrawBtn", failed.gameObject, failed.OnClickWithdrawBtn);
        Btn("BringBackBtn", failed.gameObject, failed.OnClickBringBackBtn);
        Btn("ContinueBtn", failed.gameObject, failed.OnClickContinueBtn);
        quiz.mAnswerFailedView = failed;

        var daily = Add<DailyWithdrawView>("DailyWithdrawView", panel, false);
        daily.DailyWithdrawItem1 = DailyItem("DailyWithdrawItem1", daily.gameObject);
        daily.DailyWithdrawItem2 = DailyItem("DailyWithdrawItem2", daily.gameObject);
        Btn("CloseBtn", daily.gameObject, daily.OnClickCloseBtn);
        quiz.mDailyWithdrawView = daily;
        return quiz;
    }

    /// <summary>
    /// The four child images and the label are not stored in any field. The caller gets only the
    /// item's transform, and clicking the item itself calls onClick.
    /// </summary>
    static Transform AnswerItem(string name, GameObject panel, UnityAction onClick)
    {
        var item = Btn(name, panel, onClick).gameObject;
        item.AddComponent<ButtonScaleSelf>();
        Add<Text>("txt_label", item);
        Add<Image>("img_correct", item);
        Add<Image>("img_wrong", item);
        Add<Image>("img_normal", item);
        return item.transform;
    }

    static DailyWithdrawItem DailyItem(string name, GameObject view)
    {
        var item = Add<DailyWithdrawItem>(name, view);
        item.NumberTxt = Add<Text>("NumberTxt", item.gameObject);
        item.StateTxt = Add<Text>("StateTxt", item.gameObject);
        item.NormalImg = Add<Image>("NormalImg", item.gameObject);
        item.DisableImg = Add<Image>("DisableImg", item.gameObject);
        // Each daily item gets its own "WithdrawBtn", so its path includes the item, e.g.
        // ".../DailyWithdrawView/DailyWithdrawItem2/WithdrawBtn".
        Btn("WithdrawBtn", item.gameObject, item.OnClickWithdraw);
        return item;
    }

    static TaskPanel Tasks(GameObject game, GameObject prefabs)
    {
        var tasks = Add<TaskPanel>("TaskPanel", game);
        tasks.UserBalanceTxt = Add<Text>("UserBalanceTxt", tasks.gameObject);
        var list = Add<TaskScrollViewCtrl>("TaskList", tasks.gameObject);
        // The grid is a child of the list, so rows that the list creates can be parented under it.
        list.mGridGroup = Add<GridLayoutGroup>("Grid", list.gameObject);
        tasks.TaskScrollViewCtrl = list;

        // This template and the next one are only referenced by the list. They live under prefabs,
        // not in the task page.
        var next = Add<TaskNextWithDrawItem>("TaskNextWithDrawItem", prefabs);
        next.Slider = Add<Slider>("Slider", next.gameObject);
        next.mTip1 = Add<Text>("Tip1", next.gameObject);
        next.mTip2 = Add<Text>("Tip2", next.gameObject);
        Btn("WithdrawBtn", next.gameObject, next.OnClickWithdraw);
        list.mTaskNextWithdrawItemPrefab = next.gameObject;

        var correct = Add<TaskContinueCorrectItem>("TaskContinueCorrectItem", prefabs);
        correct.mTaskTip = Add<Text>("TaskTip", correct.gameObject);
        correct.mRedpacketSizeTxt = Add<Text>("RedpacketSizeTxt", correct.gameObject);
        correct.Slider = Add<Slider>("Slider", correct.gameObject);
        correct.SliderTxt = Add<Text>("SliderTxt", correct.gameObject);
        // Only the buttons' transforms are kept, for the item to show or hide them.
        correct.DoBtnTans = Btn("DoBtn", correct.gameObject, correct.OnClickDo).transform;
        correct.ReceiveRewardBtnTans = Btn("ReceiveRewardBtn", correct.gameObject, correct.OnClickReceiveReward).transform;
        list.mTaskContinueCorrectItemPrefab = correct.gameObject;
        return tasks;
    }

    static MePanel Me(GameObject game, GameObject prefabs)
    {
        var me = Add<MePanel>("MePanel", game);
        var panel = me.gameObject;
        me.IdValueTxt = Add<Text>("IdValueTxt", panel);
        me.BalanceValueTxt = Add<Text>("BalanceValueTxt", panel);
        me.LevelValueTxt = Add<Text>("LevelValueTxt", panel);
        Btn("ConfigBtn", panel, me.OnClickConfigBtn);
        Btn("ExchangeBtn", panel, me.OnClickWithExtractBalanceBtn);
        Btn("HistoryBtn", panel, me.OnClickWithdrawHistory);
        // The three sections are bare nodes whose children the panel fills and the sections group.
        var time = Node("RemaindWithdrawTimeView", panel);
        me.RemaindWithdrawTimeView = time.transform;
        me.RemaindWithdrawTime = Add<Text>("RemaindWithdrawTime", time);
        me.RemaindWithdrawTimeProcess = Add<Slider>("RemaindWithdrawTimeProcess", time);
        var next = Node("NextWithdrawRequiredView", panel);
        me.NextWithdrawRequiredView = next.transform;
        me.NextWithdrawRequired = Add<Text>("NextWithdrawRequired", next);
        me.RemaindWithdrawQuestionProcess = Add<Slider>("RemaindWithdrawQuestionProcess", next);
        var custom = Node("CustomWithdrawView", panel);
        me.CustomWithdrawView = custom.transform;
        me.CustomWithdrawLayoutGroup = Add<GridLayoutGroup>("Grid", custom);
        me.CustomWithdrawPrcess = Add<Slider>("CustomWithdrawPrcess", custom);
        me.CustomWithdrawProcessTxt = Add<Text>("CustomWithdrawProcessTxt", custom);
        me.WithdrawConditionTxt = Add<Text>("WithdrawConditionTxt", custom);
        Btn("WithdrawNowBtn", custom, me.OnClickWithdrawFastBtn);

        // Unlike the other clickable items, this template carries its Button on its own root.
        // Clicking a copy of the item therefore calls OnClickCustomWithdrawBtn directly.
        var item = Add<CustomWithdrawItem>("CustomWithdrawItem", prefabs);
        item.gameObject.AddComponent<Button>().onClick.AddListener(item.OnClickCustomWithdrawBtn);
        item.NormalImg = Add<Image>("NormalImg", item.gameObject).transform;
        item.SelectedImg = Add<Image>("SelectedImg", item.gameObject).transform;
        item.ValueLabelTxt = Add<Text>("ValueLabelTxt", item.gameObject);
        me.CustomWithdrawItemPrefab = item.gameObject;

        var config = Add<ConfigView>("ConfigView", panel, false);
        config.HelpTitle = Add<Text>("HelpTitle", config.gameObject);
        config.WebChatIconImg = Add<Image>("WebChatIconImg", config.gameObject);
        config.AdImg = Add<Image>("AdImg", config.gameObject);
        Btn("PolicyBtn", config.gameObject, config.OnClickPolicyBtn);
        Btn("PrivacyBtn", config.gameObject, config.OnClickSecretPolicyBtn);
        Btn("AboutUsBtn", config.gameObject, config.OnClickAboutUsBtn);
        Btn("BackBtn", config.gameObject, config.OnClickBackBtn);
        // AboutUsView is nested inside the hidden ConfigView and is hidden itself. It is only
        // reachable once both are shown, and its "BackBtn" differs from the config's by path.
        config.AboutUsView = Add<AboutUsView>("AboutUsView", config.gameObject, false);
        Btn("BackBtn", config.AboutUsView.gameObject, config.AboutUsView.OnClickBackBtn);
        me.ConfigView = config;
        return me;
    }

    /// <summary>
    /// group is assigned before isOn, so the toggle already belongs to its group when its state is
    /// first set.
    /// </summary>
    static Toggle Tab(string name, ToggleGroup group, bool isOn)
    {
        var tab = Add<Toggle>(name, group.gameObject);
        tab.group = group;
        tab.isOn = isOn;
        Add<Image>("img_normal", tab.gameObject);
        Add<Image>("img_selected", tab.gameObject);
        return tab;
    }

    /// <summary>
    /// active sets only this node's own flag. Whether it is shown also depends on its parents, e.g.
    /// nothing under "Prefabs" is shown.
    /// </summary>
    static GameObject Node(string name, GameObject parent, bool active = true)
    {
        var node = new GameObject(name);
        node.transform.SetParent(parent.transform);
        node.SetActive(active);
        return node;
    }

    /// <summary>
    /// The new() constraint only restricts T. The component is created by AddComponent on a fresh
    /// child object.
    /// </summary>
    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// The Button is returned so that callers can keep its transform or game object.
    /// </summary>
    static Button Btn(string name, GameObject parent, UnityAction onClick)
    {
        var button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }
}

/// <summary>
/// Reads typed commands, one a line, until the end of input: click PATH, wait SECONDS, show, quit.
/// The player runs one frame after each command.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // UTF8Encoding(false) writes no byte-order mark, so the output starts with the first
        // printed character.
        Console.OutputEncoding = new UTF8Encoding(false);
        Scene.Build();
        // This first frame runs Start for everything shown before any command is read.
        Player.Frame();
        string line;
        // The loop ends at the end of input, when ReadLine gives null, or once Application.Quit
        // has set HasQuit.
        while (!Player.HasQuit && (line = Console.ReadLine()) != null)
        {
            // Splits at the first space only, so a path keeps any later spaces: "click
            // Canvas/LoginPanel/LoginBtn" gives "click" and the whole path. Extra spaces before
            // the argument are trimmed on the next line.
            var words = line.Trim().Split(new[] { ' ' }, 2);
            var argument = words.Length > 1 ? words[1].Trim() : "";
            if (words[0] == "quit")
            {
                // quit leaves the loop without running the trailing frame.
                break;
            }
            else if (words[0] == "click")
            {
                // Click returns null on success, so only a missing or hidden target prints
                // anything.
                var error = Player.Click(argument);
                if (error != null)
                {
                    Console.WriteLine(error);
                }
            }
            else if (words[0] == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            {
                // The seconds become round(seconds / 0.02) frames, so "wait 1" runs 50 frames,
                // plus the one after the command. InvariantCulture makes "0.5" parse in any
                // locale.
                Player.Run(seconds);
            }
            else if (words[0] == "show")
            {
                // Screen ends each line itself, so Write adds no blank line.
                Console.Write(Player.Screen());
            }
            else if (words[0] != "")
            {
                // Reached by unknown words and by a wait whose number doesn't parse. An empty line
                // prints nothing but still advances a frame.
                Console.WriteLine("commands: click PATH, wait SECONDS, show, quit");
            }
            // One frame follows every command but quit, including failed clicks and empty lines,
            // so effects of a click show on the next "show".
            Player.Frame();
        }
    }
}
