// Stand-in for the game's Android side (its activity, ad SDK, billing and back-end config), which
// does not run here. Each request is printed as its Java name and its arguments. Settings: the
// environment variables PACKAGE_NAME (the package name) and AD_CONTROL (the back end's ad config).
using System;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        // How the Android side reports to Unity: finds the object by name and sends it the message.
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            GameObject.Find(gameObjectName)?.SendMessage(methodName, message);
        }
    }

    public class UnityPlayerActivity
    {
        static void Print(params object[] request)
        {
            Console.WriteLine(string.Join(" ", request));
        }

        public void showBannerAD(string pos) => Print("showBannerAD", pos);

        public void closeBannerAD() => Print("closeBannerAD");

        public void showInteractionAD(int type, string desc) => Print("showInteractionAD", type, desc);

        public void showFullRewardVideo() => Print("showFullRewardVideo");

        public void ShowToast(string message) => Print("ShowToast", message);

        public void logout() => Print("logout");

        // The video counts as watched at once.
        public void showRewardVideo(int type, string desc)
        {
            Print("showRewardVideo", type, desc);
            UnityPlayer.UnitySendMessage("AndroidCallUnity", "AndroidSdkResult", "REWARD_VIDEO");
        }

        // Billing stand-in: answers unpaid, so no success is reported.
        public void Pay() => Print("Pay");

        public Context getApplicationContext() => new Context();

        // Integers separated by commas, in the order that GetOpen reads them; unset, an empty array.
        public int[] GetCustomText()
        {
            string adControl = Environment.GetEnvironmentVariable("AD_CONTROL");
            return string.IsNullOrEmpty(adControl) ? new int[0] : Array.ConvertAll(adControl.Split(','), int.Parse);
        }
    }

    public class Context
    {
        public string getPackageName() => Environment.GetEnvironmentVariable("PACKAGE_NAME");
    }
}
