// Stand-in for the HyBridPlugin ad and sign-in SDK: nothing to sign in to here, so InitSDK only
// says that it ran.
using System;

namespace HyBridPlugin
{
    public class HYSDKMain
    {
        private static HYSDKMain mIns = new HYSDKMain();

        public static HYSDKMain GetIns()
        {
            return mIns;
        }

        public void InitSDK()
        {
            Console.WriteLine("[sdk] InitSDK");
        }
    }
}
