using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TaskNextWithDrawItem : MonoBehaviour
{
    public Slider Slider;

    public Text mTip1;
    public Text mTip2;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The click sound plays before the withdraw request.
    /// </summary>
    public void OnClickWithdraw()
    {
        AudioMgr.GetIns().PlayClickSound();
        SessionHelper.singleton.DoWithdraw();
    }

    public void SetRequiredSize(int disSize)
    {
        mTip1.text = string.Format("距离下一次提现还差<color=#FF0000>{0}</color>道题", disSize);
    }
    public void SetTip2(string tip)
    {
        mTip2.text = tip;
    }
    /// <summary>
    /// No clamp here. The remaining count is totalSize minus curSize, so 3 of 10 shows 7 left.
    /// </summary>
    public void SetProcess(int curSize, int totalSize)
    {
        this.Slider.value = (float)curSize / totalSize;
        SetRequiredSize(totalSize - curSize);
    }
}
