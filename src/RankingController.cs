/*
 * Submits the player's high score to a Google Play leaderboard when it beats the last submitted
 * value, then opens the leaderboards UI. RankingRequest connects first if needed. The connection
 * result and the submit result each arrive through a one-shot event handler that unsubscribes
 * itself. The score being submitted is kept in _currentScoreData so that it is saved as the last
 * submitted score only after a successful submit.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// ランキング
/// </summary>
public class RankingController : MonoBehaviour
{
    private static RankingController instance;
    public static RankingController Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        if(instance != null)
        {
            //２つめ以降のインスタンスならゲームを破壊する
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }

    public void RankingRequest()
    {
        if (GooglePlayConnection.Instance.IsConnected)
        {
            UpdateScore();
        }
        else
        {
            Debug.Log("Connect");
            // Subscribing before Connect keeps the result event from being missed; on a failed
            // connection nothing further happens.
            GooglePlayConnection.ActionConnectionResultReceived += OnConnetionResultReceived;
            GooglePlayConnection.Instance.Connect();
        }
    }

    private void OnConnetionResultReceived(GooglePlayConnectionResult result) {
        GooglePlayConnection.ActionConnectionResultReceived -= OnConnetionResultReceived;
        processAuthentication(result.IsSuccess);
    }

    private void processAuthentication(bool success) 
    {
        if(!success)
        {
            return;
        }

        UpdateScore();
    }

    private void UpdateScore()
    {
        Debug.Log("UpdateScore");
        int index = PB_GameController.instance.SelectPlayerIndex;
        int highScore = PB_GameController.instance._highScore;

        // Scores are tracked per selected player index. For example, a last score of 120 and a
        // high score of 150 submits 150, while equal scores skip straight to the leaderboard.
        int lastScore = PlayerData.LoadLastRankingHighScore(index);

        if (lastScore < highScore)
        {
            Debug.Log("lastSendHighScore " + lastScore);
            Debug.Log("highScore " + PB_GameController.instance._highScore);

            _currentScoreData = new ScoreData(highScore, index);

            GooglePlayManager.ActionScoreSubmited += OnGPGSHighScoreSubmited;
            GooglePlayManager.Instance.SubmitScoreById(Constants.PLAYER_TYPE_RANKING_IDS[index], highScore);
        }
        else
        {
            ShowLeaderBoard();
        }
    }

    private ScoreData _currentScoreData;

    private struct ScoreData
    {
        public int highScore;
        public int index;

        public ScoreData(int highScore, int index)
        {
            this.highScore = highScore;
            this.index = index;
        }
    }

    private void OnGPGSHighScoreSubmited(GP_LeaderboardResult result) {
        
        GooglePlayManager.ActionScoreSubmited -= OnGPGSHighScoreSubmited;

        HighScoreSubmited(result.IsSucceeded);
    }

    private void HighScoreSubmited(bool success)
    {
        Debug.Log("ScoreSubmited " + success);

        // The leaderboard opens whether or not the submit succeeded, but only a success records
        // the score, so a failed submit is tried again next time.
        ShowLeaderBoard();

        if(!success)
        {
            return;
        }

        PlayerData.SaveLastRankingHighScore(_currentScoreData.highScore, _currentScoreData.index);
    }

    private void ShowLeaderBoard()
    {
        GooglePlayManager.Instance.ShowLeaderBoardsUI();
    }
}
