// Stand-in for the game's Android activity (com.unity3d.player.UnityPlayerActivity, Java side).
// It prints every call and answers as the Java side does, by a message to the object named
// "Communication" on a later frame. Billing answers unpaid: StartPurchase gets no answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayerActivity
    {
        const string Player = "com.unity3d.player.UnityPlayer";
        /// <summary>File in PLAYER_DATA listing the installed apps' package names, one per line.</summary>
        public const string InstalledAppsFile = "installed-apps.txt";

        internal static object GetStatic(string className, string field)
        {
            // Only UnityPlayer.currentActivity is answered; any other static field reads as null,
            // whereas on Android the field's actual value comes back.
            if (className == Player && field == "currentActivity") return new AndroidJavaObject("android.app.Activity", (object)"activity");
            return null;
        }

        internal static object CallStatic(string className, string method, object[] args)
        {
            if (className == "android.provider.Settings$Secure" && method == "getString" && args.Length == 2 && (args[1] as string) == "android_id")
                return AndroidDevice.Id;
            Print(className + "." + method, args);
            return null;
        }

        internal static object Call(string className, object target, string method, object[] args)
        {
            switch (method)
            {
                case "getContentResolver": return new AndroidJavaObject("android.content.ContentResolver", (object)"resolver");
                case "getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager", (object)"packages");
                case "getLaunchIntentForPackage":
                    string package = args[0] as string;
                    return InstalledApps().Contains(package) ? new AndroidJavaObject("android.content.Intent", (object)package) : null;
            }
            Print(method, args);
            string arg = args.Length > 0 ? args[0] as string : "";
            switch (method)
            {
                case "GameStarted": Answer("SetLanguageAndStartGame", "Engleski"); break;
                case "CheckVideoAds": Answer("VideoAdsChecked", "hasVideo"); break;
                case "ShowVideoAds": Answer("VideoAdShown", arg, "VideoAdWatched", arg, "VideoAdDismissed", arg); break;
                case "ShowInterstitial": Answer("InterstitialShown", arg, "InterstitialClosed", arg, "ShowNativeAdsAfterInterstitial", arg); break;
            }
            return null;
        }

        static IEnumerable<string> InstalledApps()
        {
            string file = Path.Combine(EngineLoop.DataFolder, InstalledAppsFile);
            return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0) : Enumerable.Empty<string>();
        }

        static void Print(string method, object[] args)
        {
            Console.Out.WriteLine("Android: " + method + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject ? "object" : a == null ? "null" : a.ToString())) + ")");
        }

        /// <summary>Sends (method, argument) pairs to "Communication", one a frame, like UnitySendMessage.</summary>
        static void Answer(params string[] messages)
        {
            if (messages.Length == 0) return;
            EngineLoop.Post(() =>
            {
                GameObject communication = GameObject.Find("Communication");
                if (communication != null) communication.SendMessage(messages[0], messages[1]);
                Answer(messages.Skip(2).ToArray());
            });
        }
    }
}
