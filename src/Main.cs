/*
 * Acts as the scene's screen switcher: it holds the five panel roots and shows or hides them with
 * SetActive. Awake records the instance for the static GetIns and starts with only the flash panel
 * shown. Each OnEnter method sets the visibility for one step of the flow. Other panels call these
 * methods through GetIns, so they depend on Awake having run first.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using HyBridPlugin;

public class Main : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. GetIns returns null before that.
    /// </summary>
    private static Main mIns;
    public Transform mFlashPanelTrans;
    public Transform mAdPanelTrans;
    public Transform mPrimateTrans;
    public Transform mLoginPanelTrans;
    public Transform mGamePanelTrans;

    void Awake()
    {
        mIns = this;
        // Start state: only the flash panel is active, and the OnEnter calls move the app on from
        // there.
        SetFlashPanelVisible(true);
        SetAdPanelVisible(false);
        SetPrimatePanelVisible(false);
        SetLoginPanelVisible(false);
        SetGamePanelVisible(false);
    }
    void Start ()
    {
        

    }

    void LoadFinish()
    {
        
    }

	void Update ()
	{

    }

    public static Main GetIns()
    {
        return mIns;
    }

    public void SetFlashPanelVisible(bool isVisible)
    {
        mFlashPanelTrans.gameObject.SetActive(isVisible);
    }

    public void SetAdPanelVisible(bool isVisible)
    {
        mAdPanelTrans.gameObject.SetActive(isVisible);
    }

    public void SetPrimatePanelVisible(bool isVisible)
    {
        mPrimateTrans.gameObject.SetActive(isVisible);
    }

    public void SetLoginPanelVisible(bool isVisible)
    {
        mLoginPanelTrans.gameObject.SetActive(isVisible);
    }

    public void SetGamePanelVisible(bool isVisible)
    {
        mGamePanelTrans.gameObject.SetActive(isVisible);
    }

    public void OnEnterFlashPanel()
    {
        // The result is the same as OnEnterPrimatePanel: the flash panel is hidden and the primate
        // panel shown.
        SetFlashPanelVisible(false);
        SetAdPanelVisible(false);
        SetPrimatePanelVisible(true);
        SetLoginPanelVisible(false);
        SetGamePanelVisible(false);
    }

    public void OnEnterAdPanel()
    {
        // This does not touch the flash panel, so the flash panel keeps whatever state it already
        // had.
        SetAdPanelVisible(true);
        SetPrimatePanelVisible(false);
        SetLoginPanelVisible(false);
        SetGamePanelVisible(false);
    }

    public void OnEnterPrimatePanel()
    {
        SetFlashPanelVisible(false);
        SetAdPanelVisible(false);
        SetPrimatePanelVisible(true);
        SetLoginPanelVisible(false);
        SetGamePanelVisible(false);
    }

    public void OnEnterLoginPanel()
    {
        SetAdPanelVisible(false);
        SetPrimatePanelVisible(false);
        SetLoginPanelVisible(true);
        SetGamePanelVisible(false);
    }

    public void OnEnterGamePanel()
    {
        SetAdPanelVisible(false);
        SetPrimatePanelVisible(false);
        SetLoginPanelVisible(false);
        SetGamePanelVisible(true);

        // The SDK is initialised after the game panel is shown. Each call to this method calls
        // InitSDK again.
        HYSDKMain.GetIns().InitSDK();
    }
}
