/*
 * Selectable amount button. It stores a float value and shows it with the coin suffix. On click it
 * passes the value to the assigned callback, then switches to its selected image.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomWithdrawItem : MonoBehaviour
{
    public Transform NormalImg;
    public Transform SelectedImg;
    public Text ValueLabelTxt;

    protected float mUserData;
    protected System.Action<float> mClickCustomWithdrawEvent;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickCustomWithdrawBtn()
    {
        if (mClickCustomWithdrawEvent != null)
        {
            mClickCustomWithdrawEvent(UserData);
        }
        // Selection is applied after the callback runs, so a callback that deselects every item
        // still leaves this one selected.
        SetSelectedState(true);
    }

    public void SetSelectedState(bool isSelected)
    {
        NormalImg.gameObject.SetActive(!isSelected);
        SelectedImg.gameObject.SetActive(isSelected);
    }

    public void SetValueLabel(float val)
    {
        ValueLabelTxt.text = string.Format("{0}金币", val);
    }

    public float UserData
    {
        get
        {
            return mUserData;
        }

        set
        {
            mUserData = value;
        }
    }

    public System.Action<float> ClickCustomWithdrawEvent
    {
        get
        {
            return mClickCustomWithdrawEvent;
        }

        set
        {
            mClickCustomWithdrawEvent = value;
        }
    }
}
