/*
 * Keeps the quiz counters, the lucky-draw progress and the daily withdraw flags for one player.
 * Every setter writes its value to PlayerPrefs under a key of the same name, and most then notify
 * each IGameData in a listener list owned by the caller. The "Up" helpers add a delta through
 * those setters, so saving and notifying happen there too. UpCurLuckyDrawSize and
 * UpCurLuckyDrawSizeLevel together form a threshold cycle: the size grows until it reaches the
 * level, then the level rises and the size starts again from zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData
{
    /// <summary>
    /// Amount added to the lucky-draw level each time it is reached, and the default for both level
    /// values on first load. It is static but not const, so it can be reassigned at run time.
    /// </summary>
    public static int K_LUCK_DRAW_RATE = 10000;
    protected int mCurQuestionNumber = 0;
    protected int mCurCorrectSize = 0;
    protected int mCurContinuousCorrectSize = 0;
    protected int mCurLuckyDrawSize = 0;
    protected int mUnDrawLuckyDrawSizeLevel = 0;
    protected int mCurLuckyDrawSizeLevel = 0;
    protected int mDailyCorrectSize = 0;
    protected bool mDailyWithdrawFinish1 = false;
    protected bool mDailyWithdrawFinish2 = false;

    public GameData(List<IGameData> gameDataListeners)
    {
        // Stores the caller's list itself, so listeners added to that list later are still
        // notified here.
        mGameDataListeners = gameDataListeners;
    }

    protected List<IGameData> mGameDataListeners;

    public int CurQuestionNumber
    {
        get { return mCurQuestionNumber; }
        set
        {
            mCurQuestionNumber = value;
            // The value is saved before listeners run, so a listener that reads PlayerPrefs sees
            // the new value.
            PlayerPrefs.SetInt("CurQuestionNumber", mCurQuestionNumber);
            // Walking backwards lets a listener remove itself from the shared list during its
            // callback without another listener being skipped.
            for (int i = mGameDataListeners.Count - 1; i >= 0; i--)
            {
                mGameDataListeners[i].OnCurQuestionNumberChanged(mCurQuestionNumber);
            }
        }
    }

    public int UpCurQuestionNumber(int val)
    {
        CurQuestionNumber += val;
        return CurQuestionNumber;
    }

    public int CurCorrectSize
    {
        get { return mCurCorrectSize; }
        set
        {
            mCurCorrectSize = value;
            PlayerPrefs.SetInt("CurCorrectSize", mCurCorrectSize);
            for (int i = mGameDataListeners.Count - 1; i >= 0; i--)
            {
                mGameDataListeners[i].OnCurCorrectSizeChanged(mCurCorrectSize);
            }
        }
    }

    public int UpCurCorrectSize(int val)
    {
        // A correct answer counts toward both the daily total and the running total, in that
        // order. The daily total has no listeners.
        DailyCorrectSize += val;
        CurCorrectSize += val;
        return CurCorrectSize;
    }

    public int CurContinuousCorrectSize
    {
        get { return mCurContinuousCorrectSize; }
        set
        {
            mCurContinuousCorrectSize = value;
            PlayerPrefs.SetInt("CurContinuousCorrectSize", mCurContinuousCorrectSize);
            for (int i = mGameDataListeners.Count - 1; i >= 0; i--)
            {
                mGameDataListeners[i].OnCurContinuousCorrectSizeChanged(mCurContinuousCorrectSize);
            }
        }
    }

    public int UpCurContinuousCorrectSize(int val)
    {
        CurContinuousCorrectSize += val;
        return CurContinuousCorrectSize;
    }

    public int CurLuckyDrawSize
    {
        get { return mCurLuckyDrawSize; }
        set
        {
            mCurLuckyDrawSize = value;
            PlayerPrefs.SetInt("CurLuckyDrawSize", mCurLuckyDrawSize);
            for (int i = mGameDataListeners.Count - 1; i >= 0; i--)
            {
                mGameDataListeners[i].OnCurLuckyDrawSizeChanged(mCurLuckyDrawSize);
            }
        }
    }

    public int UpCurLuckyDrawSize(int val)
    {
        // Going through the setter saves and notifies the raised size before the threshold check.
        // Example: level 10000, size 9990, val 10 gives size 10000, which is >= 10000, so the
        // level goes up.
        CurLuckyDrawSize = mCurLuckyDrawSize + val;

        if (mCurLuckyDrawSize >= mCurLuckyDrawSizeLevel)
        {
            UpCurLuckyDrawSizeLevel();
        }
        return mCurLuckyDrawSize;
    }

    public int CurLuckyDrawSizeLevel
    {
        get { return mCurLuckyDrawSizeLevel; }
        set
        {
            mCurLuckyDrawSizeLevel = value;
            PlayerPrefs.SetInt("CurLuckyDrawSizeLevel", mCurLuckyDrawSizeLevel);
            for (int i = mGameDataListeners.Count - 1; i >= 0; i--)
            {
                mGameDataListeners[i].OnCurLuckyDrawSizeLevelChanged(mCurLuckyDrawSizeLevel);
            }
        }
    }

    public int UpCurLuckyDrawSizeLevel()
    {
        // The level is raised and announced before the size resets to 0. Example: 10000 becomes
        // 20000, then the size listeners receive 0.
        CurLuckyDrawSizeLevel = mCurLuckyDrawSizeLevel + K_LUCK_DRAW_RATE;
        CurLuckyDrawSize = 0;
        return mCurLuckyDrawSizeLevel;
    }

    public int UnDrawLuckyDrawSizeLevel
    {
        get { return mUnDrawLuckyDrawSizeLevel; }
        set
        {
            mUnDrawLuckyDrawSizeLevel = value;
            PlayerPrefs.SetInt("UnDrawLuckyDrawSizeLevel", mUnDrawLuckyDrawSizeLevel);
            // The quiz's bar depends on the undrawn level, so level listeners are told, with the
            // current level.
            for (int i = mGameDataListeners.Count - 1; i >= 0; i--)
            {
                // This sends the current level, not the undrawn value that was just set.
                mGameDataListeners[i].OnCurLuckyDrawSizeLevelChanged(mCurLuckyDrawSizeLevel);
            }
        }
    }

    /// <summary>
    /// Only saved, with no listener callback, unlike the counters above.
    /// </summary>
    public int DailyCorrectSize
    {
        get { return mDailyCorrectSize; }
        set
        {
            mDailyCorrectSize = value;
            PlayerPrefs.SetInt("DailyCorrectSize", mDailyCorrectSize);
        }
    }

    public int UpDailyCorrectSize(int val)
    {
        DailyCorrectSize = mDailyCorrectSize + val;
        return mDailyCorrectSize;
    }

    public bool DailyWithdrawFinish1
    {
        get { return mDailyWithdrawFinish1; }
        set
        {
            mDailyWithdrawFinish1 = value;
            // PlayerPrefs has no bool type, so true is stored as 1 and false as 0.
            // SessionHelper.LoadData reads the flag back by comparing with 1.
            PlayerPrefs.SetInt("DailyWithdrawFinish1", mDailyWithdrawFinish1 ? 1 : 0);
        }
    }

    public bool DailyWithdrawFinish2
    {
        get { return mDailyWithdrawFinish2; }
        set
        {
            mDailyWithdrawFinish2 = value;
            PlayerPrefs.SetInt("DailyWithdrawFinish2", mDailyWithdrawFinish2 ? 1 : 0);
        }
    }
}
