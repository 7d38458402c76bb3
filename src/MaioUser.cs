/*
 * Starts the maio SDK and turns its events into game results: a close after a finished ad reports
 * MovieAdSuccess, and a failure or a Show with nothing available reports MovieAdFailure.
 */
using UnityEngine;

public class MaioUser : MonoBehaviour
{
	private static readonly string MEDIA_ID = "YOUR_MAIO_MEDIA_ID";
	private bool isShowedVideoAd;

	#region Function
	void Start ()
	{
		Maio.Start (MEDIA_ID);

		// Set on finish and cleared by the close handler; the skiped argument is not read.
		Maio.OnFinishedAd += (zoneId, playtime, skiped, rewardParam) => {
			Debug.LogWarning ("@@ onFinished");
			isShowedVideoAd = true;
		};

		Maio.OnClosedAd += (zoneId) => {
			if (isShowedVideoAd) {
				isShowedVideoAd = false;
				PB_GameController.instance.MovieAdSuccess ();
			}
		};

		Maio.OnFailed += (zoneId, reason) => {
			Debug.LogWarning ("@@@ onFailed");
			PB_GameController.instance.MovieAdFailure ();
		};
	}

	public void SetAdTestMode (bool adTestMode)
	{
		Maio.SetAdTestMode (adTestMode);
	}


    public bool CanShow()
	{
		return Maio.CanShow();
	}

	public void Show ()
	{
		if (CanShow ()) {
			Maio.Show ();
		} else {
			PB_GameController.instance.MovieAdFailure ();
		}
	}
	#endregion Function
}
