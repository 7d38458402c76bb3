// Stands in for the i-mobile plug-in: a started spot is ready for each observer object, which gets
// the plug-in's messages by name.
using System.Collections.Generic;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
    static List<string> spots;
    static List<string> observers;

    public static void registerFullScreen(string publisherId, string mediaId, string spotId) { }

    public static void start(string spotId)
    {
        (spots = spots ?? new List<string>()).Add(spotId);
        Notify(spotId, observers, "imobileSdkAdsSpotDidReady");
    }

    public static void addObserver(string gameObjectName)
    {
        (observers = observers ?? new List<string>()).Add(gameObjectName);
        foreach (var spot in spots ?? new List<string>())
        {
            Notify(spot, new List<string> { gameObjectName }, "imobileSdkAdsSpotDidReady");
        }
    }

    public static void show(string spotId)
    {
        Debug.Log("i-mobile interstitial shown: " + spotId);
        Notify(spotId, observers, "imobileSdkAdsSpotDidShow");
    }

    static void Notify(string spotId, List<string> names, string message)
    {
        foreach (var n in names ?? new List<string>())
        {
            var target = GameObject.Find(n);
            if (target != null) target.SendMessage(message, spotId);
        }
    }
}
