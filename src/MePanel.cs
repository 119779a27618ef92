/*
 * Drives the player's profile and withdraw screen. It shows id, balance, level and question
 * progress from the SessionHelper singleton. It also builds one selectable item per entry in a
 * JSON file of withdraw amounts. Init registers the panel as a user and game-data listener, then
 * calls Reset. Reset, which SetVisible also calls on show, rebuilds the items and selects the
 * first. Picking an item compares the balance with that item's amount and shows the progress as a
 * bar and a percentage. Balance and level update live through the IUser callbacks; the IGameData
 * callbacks do nothing.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MePanel : MonoBehaviour, IUser, IGameData
{
    public Text IdValueTxt;
    public Text BalanceValueTxt;
    public Text LevelValueTxt;
    public Text RemaindWithdrawTime;
    public Slider RemaindWithdrawTimeProcess;
    public Text NextWithdrawRequired;
    public Slider RemaindWithdrawQuestionProcess;
    public GameObject CustomWithdrawItemPrefab;
    public GridLayoutGroup CustomWithdrawLayoutGroup;
    public Slider CustomWithdrawPrcess;
    public Text CustomWithdrawProcessTxt;
    public Text WithdrawConditionTxt;
    protected List<CustomWithdrawItem> mCustomWithdrawItemContainer;

    public Transform RemaindWithdrawTimeView;
    public Transform NextWithdrawRequiredView;
    public Transform CustomWithdrawView;
    public ConfigView ConfigView;

    /// <summary>
    /// Vertical distance the views below the countdown move up to fill the space it leaves when
    /// hidden.
    /// </summary>
    protected const float mViewLessYSize = 330;

    /// <summary>
    /// Set on the first Reset so the move by mViewLessYSize happens only once, however often Reset
    /// runs.
    /// </summary>
    protected bool mIsLessMode = false;
    void Awake()
    {
        Init();
    }

    void Update()
    {
        
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        mCustomWithdrawItemContainer = new List<CustomWithdrawItem>();
        Singleton<SessionHelper>.singleton.AddGameDataListener(this);
        Singleton<SessionHelper>.singleton.AddUserListener(this);
        Reset();
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        // The tracked items and the child objects are both cleared before the rebuild, so repeated
        // Resets do not add duplicates.
        mCustomWithdrawItemContainer.Clear();
        SetUserIdValue(Singleton<SessionHelper>.singleton.User.UserId);
        SetUserBalanceValue(Singleton<SessionHelper>.singleton.User.UserBalance);
        SetUserLVValue(Singleton<SessionHelper>.singleton.User.UserLV);
        // Both ints become floats, so the bar gets a fraction, for example 2500 of 10000 gives
        // 0.25.
        SetRemaindWithdrawQuestionProcess(Singleton<SessionHelper>.singleton.GameData.CurLuckyDrawSize, Singleton<SessionHelper>.singleton.GameData.CurLuckyDrawSizeLevel);
        // Questions left until the threshold, for example 10000 - 2500 = 7500.
        SetNextWithdrawRequired(Singleton<SessionHelper>.singleton.GameData.CurLuckyDrawSizeLevel-Singleton<SessionHelper>.singleton.GameData.CurLuckyDrawSize);

        Tools.DeleteAllChildren(CustomWithdrawLayoutGroup.transform);
        var customDataList = LoadCustomWithdrawData();
        for (int i = 0; i < customDataList.Count; i++)
        {
            CreateCustomWithdrawItem(customDataList[i]);
        }

        // This needs the JSON to yield at least one entry. Indexing item 0 of an empty list
        // throws. The handler clears every selection, so the first item is marked after the call.
        OnClickCustomWithdrawEvent(mCustomWithdrawItemContainer[0].UserData);
        mCustomWithdrawItemContainer[0].SetSelectedState(true);
        //隐藏倒数
        RemaindWithdrawTimeView.gameObject.SetActive(false);
        if (!mIsLessMode)
        {
            mIsLessMode = true;
            // The move is relative to the current position, which is why mIsLessMode guards it.
            NextWithdrawRequiredView.localPosition += new Vector3(0, mViewLessYSize, 0);
            CustomWithdrawView.localPosition += new Vector3(0, mViewLessYSize, 0);
        }
    }

    public void CreateCustomWithdrawItem(CustomWithdrawData data)
    {
        // The item is created under the grid, and its click callback points back to this panel.
        var obj = Tools.AddItemGameobject(CustomWithdrawItemPrefab, CustomWithdrawLayoutGroup.gameObject);
        obj.GetComponent<CustomWithdrawItem>().SetValueLabel(data.balance_value);
        obj.GetComponent<CustomWithdrawItem>().SetSelectedState(false);
        // The amount doubles as the item's payload, so the click handler gets back the threshold
        // to compare against.
        obj.GetComponent<CustomWithdrawItem>().UserData = data.balance_value;
        obj.GetComponent<CustomWithdrawItem>().ClickCustomWithdrawEvent = OnClickCustomWithdrawEvent;
        mCustomWithdrawItemContainer.Add(obj.GetComponent<CustomWithdrawItem>());
    }

    protected void OnClickCustomWithdrawEvent(float userData)
    {
        // All items are deselected here, and nothing in this handler reselects one.
        for (int i = 0; i < mCustomWithdrawItemContainer.Count; i++)
        {
            mCustomWithdrawItemContainer[i].SetSelectedState(false);
        }

        SetCustomWithdrawPrcess(Singleton<SessionHelper>.singleton.User.UserBalance, userData);
    }

    /// <summary>
    /// 读取提现数据源
    /// </summary>
    public List<CustomWithdrawData> LoadCustomWithdrawData()
    {
        List<CustomWithdrawData> customDataList = new List<CustomWithdrawData>();
        // The file is read synchronously. The JSON root must be an array whose elements each carry
        // a balance_value field.
        string filePath = Tools.ObtainLoadPath("提现.json");
        JsonData jsonData = JsonMapper.ToObject(System.IO.File.ReadAllText(filePath));

        foreach (JsonData d in jsonData)
        {
            CustomWithdrawData customWithdrawData = new CustomWithdrawData();
            // The field goes through its string form, so both JSON numbers and numeric strings are
            // accepted.
            customWithdrawData.balance_value = float.Parse(d["balance_value"].ToString());
            customDataList.Add(customWithdrawData);
        }

        return customDataList;
    }

    /// <summary>
    /// 点击配置按钮
    /// </summary>
    public void OnClickConfigBtn()
    {
        ConfigView.SetVisible(true);
    }

    /// <summary>
    /// 点击兑换现金
    /// </summary>
    public void OnClickWithExtractBalanceBtn()
    {
        
    }

    /// <summary>
    /// 点击立即提现
    /// </summary>
    public void OnClickWithdrawFastBtn()
    {
        Singleton<SessionHelper>.singleton.DoWithdraw();
    }

    /// <summary>
    /// 点击记录
    /// </summary>
    public void OnClickWithdrawHistory()
    {
        
    }

    /// <summary>
    /// 设置用户id
    /// </summary>
    /// <param name="val"></param>
    public void SetUserIdValue(string val)
    {
        IdValueTxt.text = val;
    }

    /// <summary>
    /// 设置用户金币值
    /// </summary>
    /// <param name="val"></param>
    public void SetUserBalanceValue(int val)
    {
        BalanceValueTxt.text = val + "金币";
    }

    /// <summary>
    /// 设置用户等级
    /// </summary>
    /// <param name="val"></param>
    public void SetUserLVValue(int val)
    {
        LevelValueTxt.text = val.ToString();
    }

    /// <summary>
    /// 设置剩余提现时间
    /// </summary>
    /// <param name="val"></param>
    public void SetRemaindWithdrawTime(string val)
    {
        RemaindWithdrawTime.text = val;
    }

    /// <summary>
    /// 设置剩余倒计时进度
    /// </summary>
    /// <param name="val"></param>
    /// <param name="totalVal"></param>
    public void SetRemaindWithdrawTimeProcess(float val, float totalVal)
    {
        RemaindWithdrawTimeProcess.value = val / totalVal;
    }

    /// <summary>
    /// 设置下次提现要求
    /// </summary>
    /// <param name="val"></param>
    public void SetNextWithdrawRequired(int val)
    {
        // Rich-text colour tags highlight two parts of the message.
        NextWithdrawRequired.text = string.Concat("距离下次 <color=#FF2B2B>提现</color> 机会，还差<color=#FF2B2B>", val, "</color>道题");
    }

    /// <summary>
    /// 设置下次提现剩余题目进度
    /// </summary>
    /// <param name="val"></param>
    /// <param name="totalVal"></param>
    public void SetRemaindWithdrawQuestionProcess(float val, float totalVal)
    {
        RemaindWithdrawQuestionProcess.value = val / totalVal;
    }

    /// <summary>
    /// 设置自定额度提现进度
    /// </summary>
    /// <param name="val"></param>
    /// <param name="totalVal"></param>
    public void SetCustomWithdrawPrcess(float val, float totalVal)
    {
        // The value is capped at the target so the bar and the text stop at 100%. Example: balance
        // 150, target 300 gives 0.5 and "50%". A balance of 400 with the same target gives 1 and
        // "100%".
        if (val>=totalVal)
        {
            val = totalVal;
        }
        CustomWithdrawPrcess.value = val / totalVal;
        // Rounded to two decimals, so a ratio of 1/3 shows as "33.33%".
        CustomWithdrawProcessTxt.text = string.Concat(Math.Round(val / totalVal * 100, 2), "%");
        WithdrawConditionTxt.text = string.Concat("提现条件: 余额满足", totalVal, "金币");
    }

    public void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        // Showing the panel rebuilds it from the current session data. Hiding it leaves its state
        // as it is.
        if (isVisible)
        {
            Reset();
        }
    }

    /// <summary>
    /// Balance and level stay live through these callbacks while the panel is registered.
    /// </summary>
    void IUser.OnUserBalanceChanged(int val)
    {
        SetUserBalanceValue(val);
    }

    void IUser.OnUserLVChanged(int val)
    {
        SetUserLVValue(val);
    }

    /// <summary>
    /// Game-data changes are ignored here. The question progress is refreshed only by Reset.
    /// </summary>
    void IGameData.OnCurQuestionNumberChanged(int val)
    {
        
    }

    void IGameData.OnCurCorrectSizeChanged(int val)
    {
        
    }

    void IGameData.OnCurContinuousCorrectSizeChanged(int val)
    {
        
    }

    void IGameData.OnCurLuckyDrawSizeChanged(int val)
    {
        
    }

    void IGameData.OnCurLuckyDrawSizeLevelChanged(int val)
    {
        
    }
}


public class TaskSourceData
{
    public int size;
    public float reward;
}

public class TaskNextWithdrawData
{
    public int CurSize;
    public int TotalSize;
    /// <summary>
    /// Stores the two counts as given, with no range check.
    /// </summary>
    public TaskNextWithdrawData(int curSize,int totalSize)
    {
        CurSize = curSize;
        TotalSize = totalSize;

    }
}
