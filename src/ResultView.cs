/*
 * Shows the result screen. ShowResult may first raise a native rate-us dialog, then activates the
 * view, fills in the score, the coin total and the new-record badge, and sends a score event.
 * While the view is enabled it is registered for coin updates from PB_GameController and forwards
 * them to the coin board. The dialog's answer opens a prefilled support mail, opens the store
 * page, or just records that the review prompt should stop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultView : MonoBehaviour 
{
    /// <summary>
    /// スコアボード
    /// </summary>
    [SerializeField]
    private ScoreBoard _scoreBoard;

    /// <summary>
    /// ハイスコア表示
    /// </summary>
    [SerializeField]
    private GameObject _bestScoreImage;

	/// <summary>
	/// コインボード
	/// </summary>
	[SerializeField]
	private CoinBoard _coinBoard;

    /// <summary>
    /// An instance field counting ShowResult calls, starting from 0 for each ResultView and not
    /// persisted through PlayerData.
    /// </summary>
    private int showCount = 0;

    private const int SHOW_REVIEW_INTERVAL = 5;

    void OnDisable () 
	{
		if (PB_GameController.instance != null) 
		{
			PB_GameController.instance.RemoveCoinUpdateCallback (OnCoinUpdate);
		}
	}

	void OnEnable () 
	{
		// Registration happens on every enable and removal on every disable, so the callback is
		// added once per active period.
		PB_GameController.instance.AddCoinUpdateCallback (OnCoinUpdate);
	}

	private void OnCoinUpdate(int coin)
	{
		// Passes the current coin total together with the value the update event delivered.
		_coinBoard.GetCoin (PB_GameController.instance.coin, coin);
	}
    private const string targetMailAdress = "info@miveno.com";
    private const string NewLine = "\n";
    private static string deviceName;
    private static string OSVersion;

    public void ShowResult () 
	{
        if (!PlayerData.LoadHasDoneReview())
        {
            showCount++;

            // With an interval of 5, the dialog appears on the 5th, 10th and 15th call and so on,
            // until a review has been recorded.
            if (showCount % SHOW_REVIEW_INTERVAL == 0)
            {
                Debug.Log("Show Review");
                if (Application.systemLanguage == SystemLanguage.Japanese)
                {
                    string title = "レビューをしてピコ太郎を応援しよう！";
                    string message = string.Empty;
                    string yes = "応援する";
                    string complain = "お問い合わせ";
                    string later = "もう表示しない";

                    MobileNativeRateUs rateUs = new MobileNativeRateUs(title, message, yes, complain, later);
                    rateUs.OnComplete += OnRatePopUpClose;
                    rateUs.Start();
                }
                else
                {
                    string title = "Let's support Pico Taro!！";
                    string message = string.Empty;
                    string yes = "Yes!";
                    string complain = "Complain";
                    string later = "Later";

                    MobileNativeRateUs rateUs = new MobileNativeRateUs(title, message, yes, complain, later);
                    rateUs.OnComplete += OnRatePopUpClose;
                    rateUs.Start();
                }
            }
        }
		
		this.gameObject.SetActive (true);
		
		_scoreBoard.SetScore(PB_GameController.instance._score);
        // While the coin board is counting up, the text is left for the board to drive.
        if(!_coinBoard.IsCountUp)
		    _coinBoard.CoinText.text = PB_GameController.instance.coin.ToString();
		
		_bestScoreImage.SetActive (PB_GameController.instance._newRecordAchieved);
		GAManager.Instance.SendScoreEvent(PB_GameController.instance.SelectPlayerIndex, PB_GameController.instance._score);
	}

    /// <summary>
    /// Only NO and REMIND save the done-review flag. RATED opens the mail but leaves the flag
    /// unset, so the dialog can come back every fifth result.
    /// </summary>
    void OnRatePopUpClose(MNDialogResult result)
    {
        switch (result)
        {
            case MNDialogResult.RATED:
                Debug.Log("Open Mail");
                OpenMail();
                break;
            case MNDialogResult.NO:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.miveno.ppap");
                PlayerData.SaveDoneReview();
                Debug.Log("Rate Option picked");
                break;
            case MNDialogResult.REMIND:
                PlayerData.SaveDoneReview();
                Debug.Log("Remind Option picked");
                break;
        }
    }

    public void HideReulst ()
	{
		this.gameObject.SetActive (false);
	}

	public void OnClickTwitterButton()
	{
        SNSController.instance.OpenTwitter();
        Debug.Log("Twitter click");
    }

	public void OnClickFacebookButton()
	{
        SNSController.instance.OpenFacebook();
        Debug.Log("Facebook click");
    }
    
    public void OnClickReviewButton()
	{
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.miveno.ppap");
        Debug.Log("Review click");
    }
    
    public void OnClickRankingButton()
	{
        Debug.Log("Ranking click");
        RankingController.Instance.RankingRequest();
    }

    /// <summary>
    /// Builds a mail body listing the device model, OS version and app version, then opens a mailto
    /// link with the subject and body percent-encoded.
    /// </summary>
    public static void OpenMail()
    {
        Debug.Log("Mail Start");
        deviceName = SystemInfo.deviceModel;
        OSVersion = SystemInfo.operatingSystem;

        string body = "\n";
        body += "【端末名】:" + deviceName + "\n";
        body += "【OSバージョン】:" + OSVersion + "\n";
        body += "【発生している現象】（画面やエラーなど詳細をご記載ください）:\n";
        body += "\n\n\n\n\n\n";
        body += "*以下は削除しないでください:\n";

        body += deviceName + "\n";
        body += OSVersion + "\n";
        body += Application.version + "\n";

        // EscapeDataString percent-encodes newlines and non-ASCII text so the body survives as a
        // URL query value.
        body = System.Uri.EscapeDataString(body);

        string escapedSubject = System.Uri.EscapeDataString(subject);

        Application.OpenURL("mailto:" + targetMailAdress + "?subject=" + escapedSubject + "&body=" + body);
    }

    static string subject = "【PPAP run】問い合わせ";
}
