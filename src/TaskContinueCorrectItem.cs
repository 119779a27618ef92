/*
 * One task row showing a correct-answer goal, its coin reward and a progress bar; the list
 * controller calls the three setters right after instantiating it. SetProcess decides which of the
 * two buttons is active: the do button switches to the question-and-answer tab, while the claim
 * button only plays the click sound.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TaskContinueCorrectItem : MonoBehaviour
{
    public Slider Slider;
    public Text SliderTxt;
    public Text mTaskTip;
    public Text mRedpacketSizeTxt;
    public Transform DoBtnTans;
    public Transform ReceiveRewardBtnTans;
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void Init()
    {

    }


    public void OnClickDo()
    {
        AudioMgr.GetIns().PlayClickSound();
        SessionHelper.singleton.GameTabPanel.SelectTab(GameTabPanel.EGameTabType.AskAndAnswer);
    }

    public void OnClickReceiveReward()
    {
        AudioMgr.GetIns().PlayClickSound();
    }
    public void SetTaskTipTxt(int val)
    {
        // The goal count is wrapped in a rich-text red color tag, so the Text component must have
        // rich text enabled to render it.
        mTaskTip.text = string.Format("累计答对<color=#FF0000>{0}</color>道题", val);
    }
    public void SetRedpacketSize(float val)
    {
        mRedpacketSizeTxt.text = string.Format("<color=#FF0000>{0}</color>金币", val);
    }
    /// <summary>
    /// Clamps curSize to the goal before both the bar and the label use it, so 12 of 10 shows 10/10
    /// with value 1 and the claim button, while 4 of 10 shows value 0.4 and the do button; exactly
    /// one button is active afterwards.
    /// </summary>
    public void SetProcess(int curSize, int totalSize)
    {
        if(curSize >= totalSize)
        {
            curSize = totalSize;
        }
        this.Slider.value = (float)curSize / totalSize;
        SliderTxt.text = string.Format("<color=#FF2B2B>{0}</color>/{1}", curSize, totalSize);
        if (curSize >= totalSize)
        {
            DoBtnTans.gameObject.SetActive(false);
            ReceiveRewardBtnTans.gameObject.SetActive(true);
        }
        else
        {
            DoBtnTans.gameObject.SetActive(true);
            ReceiveRewardBtnTans.gameObject.SetActive(false);
        }
    }
}
