/*
 * The login button switches the app to the game panel through Main.
 */
using UnityEngine;

public class LoginPanel : MonoBehaviour
{
    void Start ()
	{
		
	}

	void Update ()
	{
		
	}
    
    public void OnClickLoginBtn()
    {
        Main.GetIns().OnEnterGamePanel();
    }
}
