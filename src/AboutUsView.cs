/*
 * Shows and hides an About page; the back button plays the click sound and closes the page through
 * SetVisible(false).
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutUsView : MonoBehaviour
{
    void Start()
    {
        Reset();
    }

    // Update is called once per frame
    void Update()
    {

    }

    protected void Reset()
    {
    }

    public void OnClickBackBtn()
    {
        AudioMgr.GetIns().PlayClickSound();
        OnFinish();
    }

    /// <summary>
    /// The OnClose or Reset hook runs before the object is activated or deactivated.
    /// </summary>
    public void SetVisible(bool isVisible)
    {
        if (!isVisible)
        {
            OnClose();
        }
        else
        {
            Reset();
        }
        gameObject.SetActive(isVisible);
    }

    protected void OnFinish()
    {
        SetVisible(false);
    }

    protected void OnClose()
    {
    }
}
