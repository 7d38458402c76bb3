// Stands in for the maio plug-in: it can show once started; a shown video is watched and closed.
// The callbacks are public delegates a test can raise.
using System;
using UnityEngine;

public static class Maio
{
    static bool started;

    public static Action<string, int, bool, string> OnFinishedAd;
    public static Action<string> OnClosedAd;
    public static Action<string, string> OnFailed;

    public static void Start(string mediaId) { started = true; }

    public static void SetAdTestMode(bool adTestMode) { }

    public static bool CanShow() { return started; }

    public static void Show()
    {
        Debug.Log("maio video watched");
        if (OnFinishedAd != null) OnFinishedAd("zone", 30, false, string.Empty);
        if (OnClosedAd != null) OnClosedAd("zone");
    }
}
