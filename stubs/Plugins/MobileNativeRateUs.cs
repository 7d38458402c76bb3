// Stands in for the native rating dialog plug-in: Start prints the dialog, which stays open until
// the host answers with one of its three buttons.
using System;
using UnityEngine;

public enum MNDialogResult
{
    RATED,
    REMIND,
    NO
}

public class MobileNativeRateUs
{
    readonly string title;
    readonly string[] buttons;

    public Action<MNDialogResult> OnComplete;

    public MobileNativeRateUs(string title, string message, string yes, string complain, string later)
    {
        this.title = title;
        buttons = new[] { yes, complain, later };
    }

    /// <summary>The dialog open on the screen, if any.</summary>
    public static MobileNativeRateUs Current { get; private set; }

    public void Start()
    {
        Current = this;
        Debug.Log("Rating dialog: " + title + " [1] " + buttons[0] + " [2] " + buttons[1] + " [3] " + buttons[2]);
    }

    /// <summary>The user taps button 1 (yes), 2 (complain) or 3 (later).</summary>
    public void Answer(int button)
    {
        Current = null;
        var result = button == 1 ? MNDialogResult.NO : button == 2 ? MNDialogResult.RATED : MNDialogResult.REMIND;
        Debug.Log("Rating dialog answered: " + buttons[button - 1]);
        if (OnComplete != null) OnComplete(result);
    }
}
