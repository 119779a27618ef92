/*
 * Handles the consent screen. Agreeing moves on through Main, declining quits the app, and two
 * items open web pages in the system browser.
 */
using UnityEngine;

public class PrimatePanel : MonoBehaviour
{
    void Start ()
	{
        Reset();
    }

	void Update ()
	{
	}

    public void Reset()
    {

    }

    public void OnClickArgeeBtn()
    {
        AudioMgr.GetIns().PlayClickSound();
        // Agreeing leads on to the ad screen, then the login panel.
        Main.GetIns().OnEnterAdPanel();
    }

    public void OnClickIgnoreBtn()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }

    public void OnClickItem1()
    {
        AudioMgr.GetIns().PlayClickSound();
        // Opens a web page in the external browser. The click sound is started first.
        Application.OpenURL("https://static.example/h5/app/privacy.html");
    }

    public void OnClickItem2()
    {
        AudioMgr.GetIns().PlayClickSound();    
        Application.OpenURL("https://static.example/h5/app/agreement.html");
    }

    public void SetVisible(bool isVisible)
    {
        // Reset is empty, so showing the panel only activates it.
        gameObject.SetActive(isVisible);
        if (isVisible)
        {
            Reset();
        }
    }
}
