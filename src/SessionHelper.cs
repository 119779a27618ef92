/*
 * Acts as the process-wide session. It owns the User and GameData objects and the two listener
 * lists they notify. The constructor creates the lists first and passes them into both models, so
 * later Add/Remove calls here change who those models notify. It then restores the saved values.
 * DoWithdraw checks the lucky-draw threshold before a withdraw.
 */
using System.Collections.Generic;
using UnityEngine;

public class SessionHelper : Singleton<SessionHelper> {
    protected List<IUser> mUserListeners;
    protected List<IGameData> mGameDataListeners;
    protected User mUser;
    protected GameData mGameData;
    protected GameTabPanel mGameTabPanel;

    public SessionHelper()
    {
        mUserListeners = new List<IUser>();
        mGameDataListeners = new List<IGameData>();
        // The same list instances go to the models, and the listener methods below edit those
        // instances.
        mUser = new User(mUserListeners);
        mUser.UserId = "DSFWEE32k32k3k32";
        mGameData = new GameData(mGameDataListeners);
        // This runs inside the constructor, before anyone can register, so the setters save the
        // values back but reach no GameData listener.
        LoadData();
    }

    /// <summary>
    /// 加载保存的数据
    /// </summary>
    public void LoadData()
    {
        // A first launch starts with balance 100 and level 1.
        mUser.UserBalance = PlayerPrefs.GetInt("UserBalance", 100);
        mUser.UserId = "DSFWEE32k32k3k32";
        mUser.UserLV = PlayerPrefs.GetInt("UserLV", 1);

        mGameData.CurQuestionNumber = PlayerPrefs.GetInt("CurQuestionNumber", 0);
        mGameData.CurCorrectSize = PlayerPrefs.GetInt("CurCorrectSize", 0);
        mGameData.CurContinuousCorrectSize = PlayerPrefs.GetInt("CurContinuousCorrectSize", 0);
        mGameData.CurLuckyDrawSize = PlayerPrefs.GetInt("CurLuckyDrawSize", 0);
        // Both levels default to K_LUCK_DRAW_RATE, so a new player needs that many lucky-draw
        // points first.
        mGameData.UnDrawLuckyDrawSizeLevel = PlayerPrefs.GetInt("UnDrawLuckyDrawSizeLevel", GameData.K_LUCK_DRAW_RATE);
        mGameData.CurLuckyDrawSizeLevel = PlayerPrefs.GetInt("CurLuckyDrawSizeLevel", GameData.K_LUCK_DRAW_RATE);
        mGameData.DailyCorrectSize = PlayerPrefs.GetInt("DailyCorrectSize", 0);
        mGameData.DailyWithdrawFinish1 = PlayerPrefs.GetInt("DailyWithdrawFinish1", 0) == 1;
        mGameData.DailyWithdrawFinish2 = PlayerPrefs.GetInt("DailyWithdrawFinish2", 0) == 1;
    }

    public GameTabPanel GameTabPanel
    {
        get { return mGameTabPanel; }
        set { mGameTabPanel = value; }
    }

    public User User
    {
        get { return mUser; }
    }

    public GameData GameData
    {
        get { return mGameData; }
    }

    // 添加用户监听
    public void AddUserListener(IUser user)
    {
        mUserListeners.Add(user);
    }

    // 移除用户监听
    public void RemoveUserListener(IUser user)
    {
        mUserListeners.Remove(user);
    }

    // 添加游戏数据监听
    public void AddGameDataListener(IGameData gameData)
    {
        mGameDataListeners.Add(gameData);
    }

    // 移除游戏数据监听
    public void RemoveGameDataListener(IGameData gameData)
    {
        mGameDataListeners.Remove(gameData);
    }

    /// <summary>
    /// 提现
    /// </summary>
    public void DoWithdraw()
    {
        // Example: level 10000 and size 2500 make a toast saying 7500 are still needed. When size
        // reaches the level, this check passes without a toast.
        if (Singleton<SessionHelper>.singleton.GameData.CurLuckyDrawSize <
            Singleton<SessionHelper>.singleton.GameData.CurLuckyDrawSizeLevel)
        {
            ToastManager.GetInstance().CreatToast(string.Concat("还差", Singleton<SessionHelper>.singleton.GameData.CurLuckyDrawSizeLevel - Singleton<SessionHelper>.singleton.GameData.CurLuckyDrawSize, "道题,即可提现"));
            return;
        }
    }
}
