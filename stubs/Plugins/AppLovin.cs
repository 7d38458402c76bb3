// Stands in for the AppLovin plug-in: a loaded rewarded video is watched to the end, and its events
// reach the listener's GameObject by name, as the plug-in sends them.
using UnityEngine;

public static class AppLovin
{
    static string listener;
    static bool ready;

    public static void SetSdkKey(string sdkKey) { }

    public static void InitializeSdk() { }

    public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

    public static void LoadRewardedInterstitial() { ready = true; }

    public static bool IsIncentInterstitialReady() { return ready; }

    public static void ShowRewardedInterstitial()
    {
        ready = false;
        Debug.Log("AppLovin rewarded video watched");
        var target = GameObject.Find(listener);
        target.SendMessage("onAppLovinEventReceived", "VIDEOSTOPPED");
        target.SendMessage("onAppLovinEventReceived", "HIDDENREWARDED");
    }
}
