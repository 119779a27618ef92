/*
 * One daily withdraw tier row showing capped progress, a done or not-done label, and a normal or
 * disabled image.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyWithdrawItem : MonoBehaviour
{
    public Text NumberTxt;
    public Text StateTxt;
    public Image NormalImg;
    public Image DisableImg;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetNumber(int val, int totalVal)
    {
        // Progress is capped at the total, so a count of 150 against 100 shows "100/100".
        if (val >= totalVal)
        {
            val = totalVal;
        }
        NumberTxt.text = string.Format("<color=#fc3c3c>{0}</color>/{1}", val, totalVal);
    }

    public void SetFinishState(bool isFinish)
    {
        StateTxt.text = isFinish ? "已完成" : "未完成";
    }

    public void SetDisableState(bool isDisble)
    {
        NormalImg.gameObject.SetActive(!isDisble);
        DisableImg.gameObject.SetActive(isDisble);
    }

    public void OnClickWithdraw()
    {

    }
}
