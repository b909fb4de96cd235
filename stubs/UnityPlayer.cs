// Stand-in for the game's Android activity (com.unity3d.player.UnityPlayer.currentActivity):
// each method prints what the phone would do. Where the phone answers, it answers as Unity
// delivers it, a message to a GameObject by name. Billing answers unpaid; only a test's own
// call may set paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static AndroidJavaObject currentActivity = new AndroidJavaObject(new UnityPlayer(), typeof(UnityPlayer));
        public static string appid = "test";
        public static bool paid;

        private static void Answer(string objectName, string method, string value)
        {
            GameObject.Find(objectName).SendMessage(method, value);
        }

        public static string getAppid()
        {
            return appid;
        }

        public void getCurAppid(string id) { Console.WriteLine("[phone] app id " + id); }
        public void toExit() { Console.WriteLine("[phone] exit"); Engine.quit = true; }
        public void toMoreGame() { Console.WriteLine("[phone] more games"); }
        public void showAds() { Console.WriteLine("[phone] ad"); }
        public void toTip(string text) { Console.WriteLine("[phone] tip " + text); }
        public void SendMail() { Console.WriteLine("[phone] mail"); }

        public void toBuy(string id)
        {
            Console.WriteLine("[phone] pay for " + id + (paid ? ": paid" : ": unpaid"));
            Answer("_data", paid ? "buySuccess" : "buyFail", id);
        }

        public void PayOnClick()
        {
            Console.WriteLine("[phone] test pay: unpaid");
            Answer("_data", "buyFail", "");
        }

        public void showVideoAds()
        {
            Console.WriteLine("[phone] video ad");
            Answer("_data", "loadVideoAdsSuccess", "");
        }

        public void login()
        {
            Answer("_data", "loginGame", "0");
        }

        public void QueryDevInfo()
        {
            Dictionary<string, string> info = new Dictionary<string, string>();
            info["language"] = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            info["country"] = RegionInfo.CurrentRegion.TwoLetterISORegionName;
            info["dev"] = Environment.MachineName;
            Answer("SDKMain", "ShowDevInfo", JsonMapper.ToJson(info));
        }
    }
}
