/*
 * Shows a score as five zero-padded digits, capped at 99999.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreBoard : MonoBehaviour 
{
    /// <summary>
    /// スコアテキスト
    /// </summary>
    [SerializeField]
    private Text _scoreText;

    /// <summary>
    /// スコアをセットする
    /// </summary>
    /// <param name="score">スコア</param>
	public void SetScore(int score)
    {
        // For example, 42 shows as 00042 and 123456 shows as 99999.
        if (score > 99999)
        {
            score = 99999;
        }
        _scoreText.text = score.ToString("00000");
    }
}
