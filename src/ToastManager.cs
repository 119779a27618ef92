using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows toasts under itself: each new toast fades out over Interval seconds, and the ones still
/// shown move up one slot to make room for it.
/// </summary>
public class ToastManager : MonoBehaviour
{
    public GameObject mToastPrefab;
    public float Interval = 2f;

    protected const float mMoveTime = 0.2f;
    protected static ToastManager mIns;
    protected List<ToastHandler> mToastList = new List<ToastHandler>();

    public static ToastManager GetInstance()
    {
        return mIns;
    }

    void Awake()
    {
        mIns = this;
    }

    public void CreatToast(string text)
    {
        var toast = Tools.AddItemGameobject(mToastPrefab, gameObject).GetComponent<ToastHandler>();
        toast.InitToast(text, delegate { mToastList.Remove(toast); });
        // The oldest toast goes highest.
        for (int i = 0; i < mToastList.Count; i++)
        {
            mToastList[i].Move(mMoveTime, mToastList.Count - i);
        }
        mToastList.Add(toast);
    }
}
