/*
 * Bottom tab bar switching between the quiz, task and account panels. Awake publishes the instance
 * in the session so popups can call SelectTab. Start hides every panel, applies the quiz tab, and
 * only then attaches the toggle listeners. Every switch hides all panels and resets all three tab
 * icons to normal, then shows the chosen panel and its selected icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面切换
/// </summary>
public class GameTabPanel : MonoBehaviour
{
    /// <summary>
    /// Tabs that SelectTab can switch to.
    /// </summary>
    public enum EGameTabType
    {
        AskAndAnswer,
        Task,
        Me
    }

    public ToggleGroup mBottomToolsGroup;
    public Toggle mAskAndAnswerTabItem;
    public Toggle mTaskTabItem;
    public Toggle mMeTabItem;

    public AskAndAnswerPanel mAskAndAnswerPanel;
    public TaskPanel mTaskPanel;
    public MePanel mMePanel;

    /// <summary>
    /// Records the tab chosen through Start or SelectTab; toggle clicks do not update it.
    /// </summary>
    protected Toggle mCurSelectTabItem;

    void Awake()
    {
        Singleton<SessionHelper>.singleton.GameTabPanel = this;
    }

    void Start()
    {
        HiddenAllTabPanels();
        mCurSelectTabItem = mAskAndAnswerTabItem;
        mCurSelectTabItem.Select();
        // Applied directly because the listeners are only attached afterwards, so no click sound
        // plays at startup.
        OnSelectBottomToolsTabItem(mAskAndAnswerTabItem);
        mAskAndAnswerPanel.gameObject.SetActive(true);
        InitBottomToolsGroup();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void InitBottomToolsGroup()
    {
        // Listeners go on every Toggle under the group, and each closure captures its own toggle.
        // Only the isOn=true event acts, so a toggle switching off during a change does nothing.
        foreach (var item in new List<Toggle>(mBottomToolsGroup.GetComponentsInChildren<Toggle>()))
        {
            item.onValueChanged.AddListener(delegate (bool isOn)
            {
                if (isOn)
                {
                    AudioMgr.GetIns().PlayClickSound();
                    OnSelectBottomToolsTabItem(item);
                }
            });
        }
    }

    /// <summary>
    /// Each tab toggle needs children named img_normal and img_selected. A toggle that matches none
    /// of the three leaves all panels hidden.
    /// </summary>
    protected void OnSelectBottomToolsTabItem(Toggle item)
    {
        HiddenAllTabPanels();

        mAskAndAnswerTabItem.transform.Find("img_normal").gameObject.SetActive(true);
        mTaskTabItem.transform.Find("img_normal").gameObject.SetActive(true);
        mMeTabItem.transform.Find("img_normal").gameObject.SetActive(true);

        mAskAndAnswerTabItem.transform.Find("img_selected").gameObject.SetActive(false);
        mTaskTabItem.transform.Find("img_selected").gameObject.SetActive(false);
        mMeTabItem.transform.Find("img_selected").gameObject.SetActive(false);

        if (mAskAndAnswerTabItem == item)
        {
            mAskAndAnswerPanel.SetVisible(true);

            mAskAndAnswerTabItem.transform.Find("img_normal").gameObject.SetActive(false);
            mAskAndAnswerTabItem.transform.Find("img_selected").gameObject.SetActive(true);
        }
        else if (mTaskTabItem == item)
        {
            mTaskPanel.SetVisible(true);

            mTaskTabItem.transform.Find("img_normal").gameObject.SetActive(false);
            mTaskTabItem.transform.Find("img_selected").gameObject.SetActive(true);
        }
        else if (mMeTabItem == item)
        {
            mMePanel.SetVisible(true);

            mMeTabItem.transform.Find("img_normal").gameObject.SetActive(false);
            mMeTabItem.transform.Find("img_selected").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Plays the click sound even when nothing changes, and does nothing else if the requested
    /// tab's toggle is already on. Select() only moves UI focus; the panel and icons are switched
    /// by the explicit OnSelectBottomToolsTabItem call.
    /// </summary>
    public void SelectTab(EGameTabType tab)
    {
        AudioMgr.GetIns().PlayClickSound();
        if (tab == EGameTabType.AskAndAnswer && !mAskAndAnswerTabItem.isOn)
        {
            mCurSelectTabItem = mAskAndAnswerTabItem;
            mCurSelectTabItem.Select();
            OnSelectBottomToolsTabItem(mAskAndAnswerTabItem);
        }
        else if (tab == EGameTabType.Task && !mTaskTabItem.isOn)
        {
            mCurSelectTabItem = mTaskTabItem;
            mCurSelectTabItem.Select();
            OnSelectBottomToolsTabItem(mTaskTabItem);
        }
        else if (tab == EGameTabType.Me && !mMeTabItem.isOn)
        {
            mCurSelectTabItem = mMeTabItem;
            mCurSelectTabItem.Select();
            OnSelectBottomToolsTabItem(mMeTabItem);
        }
    }

    /// <summary>
    /// Each panel's SetVisible(false) only deactivates it; the task panel also hides its list.
    /// </summary>
    public void HiddenAllTabPanels()
    {
        mAskAndAnswerPanel.SetVisible(false);
        mTaskPanel.SetVisible(false);
        mMePanel.SetVisible(false);
    }

    public AskAndAnswerPanel GetAskAndAnswerPanel()
    {
        return mAskAndAnswerPanel;
    }

    public TaskPanel GetTaskPanel()
    {
        return mTaskPanel;
    }

    public MePanel GetMePanel()
    {
        return mMePanel;
    }
}
