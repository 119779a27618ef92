using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings view, opened from the account page (MePanel). It opens the policy pages in the external
/// browser and shows the About page.
/// </summary>
public class ConfigView : MonoBehaviour
{
    public Text HelpTitle;
    public Image WebChatIconImg;
    public Image AdImg;

    public AboutUsView AboutUsView;

    void Start()
    {
        Reset();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Reset()
    {
    }

    public void OnClickPolicyBtn()
    {
        AudioMgr.GetIns().PlayClickSound();
        Application.OpenURL("https://static.example/h5/quiz/agreement.html");
    }

    public void OnClickSecretPolicyBtn()
    {
        AudioMgr.GetIns().PlayClickSound();
        Application.OpenURL("https://static.example/h5/quiz/privacy.html");
    }

    public void OnClickAboutUsBtn()
    {
        AudioMgr.GetIns().PlayClickSound();

    
        AboutUsView.SetVisible(true);
    }
    public void OnClickBackBtn()
    {
        AudioMgr.GetIns().PlayClickSound();
        OnFinish();
    }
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
