/*
 * Splash screen that hands over to the next panel through Main three seconds after Start, unless
 * it has been deactivated in the meantime.
 */
using UnityEngine;

public class FlashPanel : MonoBehaviour
{
    void Start()
    {
        Invoke("DelayHiddenPanel", 3f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void DelayHiddenPanel()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        Main.GetIns().OnEnterPrimatePanel();
    }
}
