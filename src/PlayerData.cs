/*
 * Static helpers that store player progress in PlayerPrefs. They cover the last movie view time,
 * review and tutorial flags, per-character high scores, the selected character, unlocked character
 * indexes, coins and the last ranking score per index. Flags are stored as 0 or 1. The unlock set
 * is stored as JSON and coins as Base64 text, and every loader returns a default when its key is
 * absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerData
{
    private const string LAST_VIEW_MOVIE_TIME_KEY = "LastViewMovieTime";
    private const string HAS_DONE_REVIEW_KEY = "DoneReview";    // レビューを行ったことがあるか？
    private const string HIGH_SCORE_KEY = "HighScore";
    private const string CHARACTER_HIGH_SCORE_KEY = "HighScore_{0}";
    private const string SELECT_PLAYER_KEY = "SelectPlayer";    // 使用キャラクター
    private const string UNLOCK_INDEXES_KEY = "UnlockIndexes";

    private const string COIN_KEY = "Coin";
    private const string HAS_TUTORIAL_FINISHED = "TutorialFinished";

    private const string RANKING_HIGH_SCORE_KEY = "RankingHighScore_{0}";

    public static DateTime LoadLastViewMovieTime()
    {
        var temp = PlayerPrefs.GetString(LAST_VIEW_MOVIE_TIME_KEY, "0");
        // The time is stored as DateTime.ToBinary text. With no saved value, the default "0"
        // yields a DateTime of tick count zero.
        return System.DateTime.FromBinary(Convert.ToInt64(temp));
    }

    public static void SaveLastViewMovieTime(DateTime time)
    {
        PlayerPrefs.SetString(LAST_VIEW_MOVIE_TIME_KEY, time.ToBinary().ToString());
    }

    public static bool LoadHasDoneReview()
    {
        return !(PlayerPrefs.GetInt(HAS_DONE_REVIEW_KEY, 0) == 0);
    }

    public static void SaveDoneReview()
    {
        PlayerPrefs.SetInt(HAS_DONE_REVIEW_KEY, 1);
    }

	/// <summary>
	/// ハイスコアをロードする
	/// </summary>
    /// <returns>Value of key: HighScore.</returns>
    public static int LoadHighScore(int index)
    {
        // For index 0 only, if "HighScore_0" does not exist yet, the value falls back to the plain
        // "HighScore" key. Other indexes default to 0.
        if (index == 0 && !PlayerPrefs.HasKey(string.Format(CHARACTER_HIGH_SCORE_KEY, index))) {
            return PlayerPrefs.GetInt(HIGH_SCORE_KEY, 0);
        }
        return PlayerPrefs.GetInt(string.Format(CHARACTER_HIGH_SCORE_KEY, index), 0);
    }

    public static void SaveHighScore(int index, int highScore)
    {
        // Writes only the per-character key, so after this the fallback for index 0 is no longer
        // used.
        PlayerPrefs.SetInt(string.Format(CHARACTER_HIGH_SCORE_KEY, index), highScore);
    }

	/// <summary>
	/// 使用キャラクター番号ロード
	/// </summary>
    /// <returns>Value of key: SelectPlayer.</returns>
    public static int LoadSelectPlayer()
    {
        return PlayerPrefs.GetInt(SELECT_PLAYER_KEY, 0);
    }

	/// <summary>
	/// 使用キャラクター番号セーブ
	/// </summary>
    public static void SaveSelectPlayer(int index)
    {
        PlayerPrefs.SetInt(SELECT_PLAYER_KEY, index);
    }

	/// <summary>
	/// 解除済みキャラクター番号ロード
	/// </summary>
    /// <returns>Value of key: UnlockIndexes.</returns>
    public static HashSet<int> LoadUnlockIndexes()
    {
        var result = new HashSet<int>();
        if (PlayerPrefs.HasKey(UNLOCK_INDEXES_KEY)) {
            // The JSON is read through the UnlockIndexes type, and its unlockIndexes array is
            // copied into the set.
            var unlockIndexes = JsonUtility.FromJson<UnlockIndexes>(PlayerPrefs.GetString(UNLOCK_INDEXES_KEY));
            foreach (var index in unlockIndexes.unlockIndexes) {
                result.Add(index);
            }
        }
        else {
            // With nothing saved, only character 0 counts as unlocked.
            result.Add(0);
        }
        return result;
    }

	/// <summary>
	/// 解除済みキャラクター番号セーブ
	/// </summary>
    public static void SaveUnlockIndexes(HashSet<int> unlockIndexes)
    {
        var saveData = new UnlockIndexes();
        // The array follows the set's enumeration order, so the saved order is not meaningful.
        saveData.unlockIndexes = unlockIndexes.ToArray();
        PlayerPrefs.SetString(UNLOCK_INDEXES_KEY, JsonUtility.ToJson(saveData));
    }

	/// <summary>
	/// コインをロードする
	/// </summary>
    /// <returns>Value of key: Coin.</returns>
    public static int LoadCoin()
    {
        if (!PlayerPrefs.HasKey(COIN_KEY)) {
            return 0;
        }

        var coinStr = PlayerPrefs.GetString(COIN_KEY, string.Empty);
        // Coins are stored as Base64 of the UTF-8 decimal text. For example, 120 becomes "120" and
        // then "MTIw". Decoding reverses those steps.
        var bytes = Convert.FromBase64String(coinStr);
        coinStr = System.Text.Encoding.UTF8.GetString(bytes);

        int result;
        // Text that is not a valid integer loads as 0 coins.
        if (!int.TryParse(coinStr, out result)) {
            result = 0;
        }
        return result;
    }

	/// <summary>
	/// コインをセーブする
	/// </summary>
    public static void SaveCoin(int coin)
    {
        var bytes = System.Text.Encoding.UTF8.GetBytes(coin.ToString());
        var str = Convert.ToBase64String(bytes);

        PlayerPrefs.SetString(COIN_KEY, str);
        // This is the only save here that writes PlayerPrefs to storage right away.
        PlayerPrefs.Save();
    }

	/// <summary>
	/// チュートリアル未了ならfalse
	/// </summary>
    public static bool LoadHasTutorialFinished()
    {
        return !(PlayerPrefs.GetInt(HAS_TUTORIAL_FINISHED, 0) == 0);
    }

	/// <summary>
	/// チュートリアルを終了
	/// </summary>
    public static void SaveTutorialFinished()
    {
        PlayerPrefs.SetInt(HAS_TUTORIAL_FINISHED, 1);
    }
    

    /// <summary>
    /// 最後に更新したランキングのハイスコア
    /// </summary>
    public static int LoadLastRankingHighScore(int index)
    {
        // Each index has its own key, for example "RankingHighScore_2", and defaults to 0.
        return PlayerPrefs.GetInt(string.Format(RANKING_HIGH_SCORE_KEY, index), 0);
    }

    /// <summary>
    /// 最後に更新したランキングのハイスコア
    /// </summary>
    public static void SaveLastRankingHighScore(int score, int index)
    {
        PlayerPrefs.SetInt(string.Format(RANKING_HIGH_SCORE_KEY, index), score);
    }

}
