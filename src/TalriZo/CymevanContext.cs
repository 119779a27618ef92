using UnityEngine;
namespace TalriZo
{
    /// <summary>
    /// Unity's current Android activity, and a way to run code on its UI thread.
    /// </summary>
    public class CymevanContext
    {
        private static CymevanContext mIns;

        public static CymevanContext GetInstance()
        {
            if (mIns == null)
            {
                mIns = new CymevanContext();
            }
            return mIns;
        }

        public AndroidJavaObject GetActivity()
        {
            return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        }

        public void RunOnUIThread(AndroidJavaRunnable action)
        {
            GetActivity().Call("runOnUiThread", action);
        }
    }
}
