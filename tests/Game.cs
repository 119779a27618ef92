using System;
using System.IO;
using System.Reflection;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// SessionHelper and the stand-in player are process-wide: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started as a new process would start it: a new scene, a fresh persistent folder (or
/// the one given), a new session, and standard output captured.
/// </summary>
public class Game
{
    public const string Quiz = "Canvas/GamePanel/AskAndAnswerPanel/";
    public const string Tabs = "Canvas/GamePanel/Tabs/";
    public readonly StringWriter Out = new StringWriter();
    public readonly string Folder;

    public Game(string folder = null)
    {
        Folder = folder ?? NewFolder();
        // Seed 1 draws a question with a sound first.
        Player.NewScene(Folder, 1);
        typeof(Singleton<SessionHelper>).GetField("s_singleton", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Console.SetOut(Out);
        Scene.Build();
        Player.Frame();
    }

    public static string NewFolder()
    {
        return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    }

    public string Screen => Player.Screen();

    public string Printed => Out.ToString();

    public Game Click(string path)
    {
        Assert.Null(Player.Click(path));
        Player.Frame();
        return this;
    }

    public Game Wait(float seconds)
    {
        Player.Run(seconds);
        return this;
    }

    public Game Login()
    {
        return Wait(3).Click("Canvas/PrimatePanel/AgreeBtn").Click("Canvas/AdPanel/SkipBtn").Click("Canvas/LoginPanel/LoginBtn");
    }

    public bool Shows(string path)
    {
        return Player.Find(path).activeInHierarchy;
    }

    public string Label(string path)
    {
        return Player.Find(path).GetComponent<Text>().text;
    }

    /// <summary>
    /// The answer, wrong answer and sound of the question shown, read from the shipped game.db.
    /// </summary>
    public string[] Question()
    {
        using (var db = new SqliteConnection("Data Source=" + Path.Combine(Application.dataPath, "assets", "game.db")))
        {
            db.Open();
            var command = db.CreateCommand();
            command.CommandText = "select answer, error_answer, play_url from questions where \"desc\" = @desc";
            command.Parameters.AddWithValue("@desc", Label(Quiz + "QuestionTxt"));
            var reader = command.ExecuteReader();
            Assert.True(reader.Read());
            return new[] { reader.GetString(0), reader.GetString(1), reader.GetString(2) };
        }
    }

    /// <summary>
    /// The path of the answer item that shows the right or the wrong answer.
    /// </summary>
    public string Item(bool right)
    {
        return Quiz + (Label(Quiz + "AnswerItem1/txt_label") == Question()[right ? 0 : 1] ? "AnswerItem1" : "AnswerItem2");
    }

    /// <summary>
    /// Clicks the right or the wrong answer and waits for its pop-up.
    /// </summary>
    public Game Answer(bool right)
    {
        return Click(Item(right)).Wait(1.5f);
    }

    public Game AnswerRight()
    {
        return Answer(true).Click(Quiz + "AnswerSuccessView/ContinueBtn");
    }
}
