// Stand-in for the AirPush ad helper, an ad service that can't be reached here: a smart wall ad is
// cached only while the stand-in-only switch fill is on. It reports by SendMessage to "Main Camera",
// whose publisher callbacks take a message string.
using UnityEngine;

public class AirPushAdHelper
{
    /// <summary>
    /// Stand-in only: whether the network has an ad to give.
    /// </summary>
    public static bool fill;
    string appId;
    bool cached;

    /// <summary>
    /// Keeps the app ID that the ads are asked for; the key and options mean nothing to the stand-in.
    /// </summary>
    public void SetConfig(string appId, string apiKey, string adType, bool firstOption, bool secondOption)
    {
        this.appId = appId;
    }

    public void SmartWallAd()
    {
        Report("onAdLoading", "smart wall for " + appId + " loading");
        cached = fill;
        Player.Print("AirPush smart wall " + appId + (fill ? ": cached" : ": no fill"));
        if (cached)
        {
            Report("onAdLoaded", "smart wall loaded");
            Report("onAdCached", "smart wall cached");
        }
        else
        {
            Report("onError", "no fill");
        }
    }

    public void ShowCachedAd()
    {
        Player.Print("AirPush smart wall " + appId + (cached ? ": shown" : ": no ad to show"));
        if (cached)
        {
            cached = false;
            Report("onAdExpanded", "smart wall expanded");
            Report("onAdClosed", "smart wall closed");
        }
        else
        {
            Report("onError", "no cached ad");
        }
    }

    static void Report(string callback, string message)
    {
        GameObject.Find("Main Camera").SendMessage(callback, message);
    }
}
