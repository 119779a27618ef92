/*
 * Holds a user's id, coin balance and level. Assigning balance or level stores the value in
 * PlayerPrefs under a fixed key, then calls every listener in the shared list with it, even when
 * the value is unchanged. The id is kept in memory only.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

public class User
{
    protected string mUserId;
    protected int mUserBalance;
    protected int mUserLV;
    public List<IUser> mUserListeners;
    public User( List<IUser> userListeners) {
        // Keeps the caller's list itself, so listeners the caller adds or removes later are
        // notified.
        this.mUserListeners = userListeners;
    }

    public string UserId
    {
        get
        {
            return mUserId;
        }
        set
        {
            mUserId = value;
        }
    }
    public int UserBalance
    {
        get
        {
            return mUserBalance;
        }
        set
        {
            mUserBalance = value;

            PlayerPrefs.SetInt("UserBalance", mUserBalance);

            // Iterating from the end lets a listener remove itself from the list during its
            // callback without the loop skipping any other listener.
            for (int i = mUserListeners.Count - 1; i >= 0; --i)
            {
                mUserListeners[i].OnUserBalanceChanged(mUserBalance);
            }
        }
    }
    public int UserLV
    {
        get
        {
            return mUserLV;
        }
        set
        {
            mUserLV = value;

            PlayerPrefs.SetInt("UserLV", mUserLV);

            for (int i = mUserListeners.Count - 1; i >= 0; --i)
            {
                mUserListeners[i].OnUserLVChanged(mUserLV);
            }
        }
    }

  
}
