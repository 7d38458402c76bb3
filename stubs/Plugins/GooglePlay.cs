// Stands in for the Google Play sign-in and leaderboard plug-in: sign-in succeeds at once, each
// leaderboard keeps its best score, and the boards print when shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayConnection
{
    static GooglePlayConnection instance;

    public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public static GooglePlayConnection Instance { get { return instance ?? (instance = new GooglePlayConnection()); } }

    public bool IsConnected { get; private set; }

    public void Connect()
    {
        IsConnected = true;
        Debug.Log("Google Play signed in");
        if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(new GooglePlayConnectionResult(true));
    }
}

public class GooglePlayConnectionResult
{
    public GooglePlayConnectionResult(bool isSuccess) { IsSuccess = isSuccess; }

    public bool IsSuccess { get; private set; }
}

public class GooglePlayManager
{
    static GooglePlayManager instance;

    /// <summary>
    /// Best scores last only for this run, whereas Google Play keeps leaderboard scores on its
    /// servers.
    /// </summary>
    readonly Dictionary<string, long> boards = new Dictionary<string, long>();

    public static Action<GP_LeaderboardResult> ActionScoreSubmited;

    public static GooglePlayManager Instance { get { return instance ?? (instance = new GooglePlayManager()); } }

    public void SubmitScoreById(string leaderboardId, long score)
    {
        boards.TryGetValue(leaderboardId, out var best);
        boards[leaderboardId] = Math.Max(best, score);
        Debug.Log("Leaderboard " + leaderboardId + " score submitted: " + score);
        if (ActionScoreSubmited != null) ActionScoreSubmited(new GP_LeaderboardResult(true));
    }

    public void ShowLeaderBoardsUI()
    {
        Debug.Log("Leaderboards shown");
        foreach (var board in boards) Debug.Log("  " + board.Key + ": " + board.Value);
    }
}

public class GP_LeaderboardResult
{
    public GP_LeaderboardResult(bool isSucceeded) { IsSucceeded = isSucceeded; }

    public bool IsSucceeded { get; private set; }
}
