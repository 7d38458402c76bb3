using UnityEngine;
using System;
using AudienceNetwork;

/**
 * See the FacebookAudienceNetwork.cs for an example of registering AdView callbacks before using the AdView.
 */
public class FacebookAdView : MonoBehaviour {

	private AdView adView;
    private string _placementId = string.Empty;

    public Action onViewDidLoad;
    public Action onDidFailWithError;

    private AdSize _adSize;

    #region Function

    public void Init(string placementId, AdSize adSize)
    {
        _placementId = placementId;
        _adSize = adSize;
        RequestBanner();
    }

	/**
	 * Instantiates a new AdView with the given size,
	 * registers for callbacks, and calls the loadAd method to load an ad.
	 */
	public void RequestBanner()
    {
        if (adView != null)
        {
            adView.Dispose();
        }
		// Create an ad's container.
        adView = new AdView(_placementId, _adSize);

		// Register the ad view's container so it can be grabbed later on.
		adView.Register(gameObject);

        // Set delegates to get notified on results.
        adView.AdViewDidLoad = (() =>
        {
            Debug.Log("Ad view loaded.");
            if (onViewDidLoad != null)
            {
                onViewDidLoad();
            }
        });

        // adView is cleared before the callback runs, so ShowBanner and the Show methods return
        // false after a failure.
        adView.AdViewDidFailWithError = ((string AdError) =>
        {
            Debug.Log("Ad view failed to load with error: " + AdError);
            adView = null;
            if (onDidFailWithError != null)
            {
                onDidFailWithError();
            }
        });

        adView.AdViewWillLogImpression = (() =>
        {
            Debug.Log("Ad view logged impression.");
        });
        adView.AdViewDidClick = (() =>
        {
            Debug.Log("Ad view clicked.");
        });
        // Initiate a request to load an ad.
        adView.LoadAd();
	}

	public bool ShowBanner ()
	{
        if (adView != null)
        {
            return adView.Show(0);
        }
        else
        {
            return false;
        }
	}

    public bool ShowRectangleTop()
    {
        if (adView != null)
        {
            // Centers a 300x250 rectangle horizontally at the top; for width 400 the x is (400 -
            // 300) * 0.5 = 50.
            return adView.Show((AudienceNetwork.Utility.AdUtility.width() - 300) * 0.5, 0, 300, 250);
        }
        else
        {
            return false;
        }
    }

    public bool ShowRectangleCenter()
    {
        if (adView != null)
        {
            // Centers it on both axes; for a 400x650 screen the origin is (50, 200).
            return adView.Show((AudienceNetwork.Utility.AdUtility.width() - 300) * 0.5, (AudienceNetwork.Utility.AdUtility.height() - 250) * 0.5, 300, 250);
        }
        else
        {
            return false;
        }
    }

	/// <summary>
	/// Hiding disposes the view and starts a new request, so the next Show needs a fresh load, and
	/// any load or fail callback fires again.
	/// </summary>
	public void Hide ()
	{
        if (adView != null) {
            Debug.Log ("advie not null");
			adView.Dispose ();
			adView =null;
            RequestBanner();
		}
        
	}

	/**
	 * Destroys the AdView, when Unity is unloading the GameObject with this script.
	 */
	void OnDestroy()
    {
		// Dispose of banner ad (free native resources)
        if (adView) {
			adView.Dispose ();
		}
		Debug.Log ("AdViewTest was destroyed!");
	}

    #endregion Function
}
