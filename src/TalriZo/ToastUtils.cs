/*
 * Shows a short native Android toast by posting to the Android UI thread, where it calls
 * Toast.makeText with the current activity and LENGTH_SHORT, then show.
 */
using UnityEngine;
namespace TalriZo
{
    public class ToastUtils
    {
        public static void showToast(string text)
        {
            CymevanContext.GetInstance().RunOnUIThread(() =>
            {
                AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
                toastClass.CallStatic<AndroidJavaObject>("makeText", new object[] { CymevanContext.GetInstance().GetActivity(), text, toastClass.GetStatic<int>("LENGTH_SHORT") }).Call("show");
            });
        }

    }
}
