/*
 * Holds one AdGeneration banner and one interstitial. Each is created and starts loading only when
 * InitBanner or InitInterstitial is called. Banner show and hide do nothing before InitBanner.
 * CanCallADG reports whether an interstitial is ready to show. After an interstitial is closed it
 * is loaded again at once, so the next show has one ready.
 */
using UnityEngine;
using System;
using AdGeneration;

/// <summary>
/// AdGeneration banner and interstitial. A failed load is retried; past ERROR_LIMIT failures of the
/// banner, onExceedErrorLimit is raised once so another network can be tried.
/// </summary>
public class ADGBannerAndInterstitial : MonoBehaviour
{
	private const string BANNER_LOCATION_ID = "YOUR_ADG_BANNER_LOCATION_ID";
	private const string INTERSTITIAL_LOCATION_ID = "YOUR_ADG_INTERSTITIAL_LOCATION_ID";
	private const int ERROR_LIMIT = 3;

	public Action onExceedErrorLimit;

	private ADGView _banner;
	private ADGInterstitial _interstitial;
	/// <summary>
	/// Reset to zero by InitBanner only. The interstitial counter is never reset.
	/// </summary>
	private int _bannerErrorCount;
	private int _interstitialErrorCount;
	private bool _isInterstitialLoaded;

	public void InitBanner()
	{
		_bannerErrorCount = 0;
		_banner = new ADGView(BANNER_LOCATION_ID);
		_banner.OnFailedToReceiveAd = OnBannerFailed;
		_banner.LoadRequest();
	}

	public void ShowBanner()
	{
		if (_banner != null)
		{
			_banner.Show(0f, 0f);
		}
	}

	public void HideBanner()
	{
		if (_banner != null)
		{
			_banner.Hide();
		}
	}

	public void InitInterstitial()
	{
		_interstitial = new ADGInterstitial(INTERSTITIAL_LOCATION_ID);
		_interstitial.OnReceiveAd = () => { _isInterstitialLoaded = true; };
		_interstitial.OnFailedToReceiveAd = (error) =>
		{
			Debug.Log("ADG interstitial failed : " + error);
			_isInterstitialLoaded = false;
			// Failures 1 to 3 each trigger one more load. From the fourth failure on, no further
			// request is made until InitInterstitial runs again.
			if (++_interstitialErrorCount <= ERROR_LIMIT)
			{
				_interstitial.LoadRequest();
			}
		};
		_interstitial.OnCloseInterstitial = () =>
		{
			_isInterstitialLoaded = false;
			// The closed ad is marked unavailable and a new one is requested for the next show.
			_interstitial.LoadRequest();
		};
		_interstitial.LoadRequest();
	}

	public bool CanCallADG()
	{
		return _isInterstitialLoaded;
	}

	public void ShowInterstitial()
	{
		// Needs InitInterstitial to have run first. CanCallADG tells whether an ad has loaded.
		_interstitial.Show();
	}

	private void OnBannerFailed(string error)
	{
		Debug.Log("ADG banner failed : " + error);
		// Failures 1 to 3 reload. The fourth failure raises onExceedErrorLimit, if one is set.
		// Later failures do nothing.
		if (++_bannerErrorCount <= ERROR_LIMIT)
		{
			_banner.LoadRequest();
		}
		else if (_bannerErrorCount == ERROR_LIMIT + 1 && onExceedErrorLimit != null)
		{
			onExceedErrorLimit();
		}
	}
}
