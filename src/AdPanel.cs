/*
 * Ad screen that moves on to the login panel when skip is pressed, or three seconds after Start if
 * it is still active.
 */
using UnityEngine;

public class AdPanel : MonoBehaviour
{
    void Start()
    {
        Invoke("DelayHiddenPanel", 3f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickSkipBtn()
    {
        Main.GetIns().OnEnterLoginPanel();
    }

    private void DelayHiddenPanel()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        Main.GetIns().OnEnterLoginPanel();
    }
}
