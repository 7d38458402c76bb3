/*
 * Each Init replaces the current BannerView with a new one for the given unit, size and position,
 * and starts loading it. Show and Hide act on whichever view exists and do nothing before the
 * first Init. The view's load events are forwarded to the two Action fields.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// Wraps a Google Mobile Ads banner (or rectangle); the load result is passed on through the
/// onAdLoaded and onAdFailedToLoad actions.
/// </summary>
public class AdmobBanner : MonoBehaviour
{
	private BannerView _bannerView;

	public Action onAdLoaded;
	public Action onAdFailedToLoad;

	public void Init(string adUnitId, AdSize adSize, AdPosition adPosition)
	{
		// The previous view is destroyed before it is replaced, so calling Init again leaves only
		// one live banner.
		if (_bannerView != null)
		{
			_bannerView.Destroy();
		}
		_bannerView = new BannerView(adUnitId, adSize, adPosition);
		// The handlers are attached before LoadAd so the result of this request is caught.
		_bannerView.OnAdLoaded += HandleAdLoaded;
		_bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		var request = new AdRequest.Builder()
			.AddTestDevice(string.Empty)
			.Build();
		_bannerView.LoadAd(request);
	}

	public void Show()
	{
		if (_bannerView != null)
		{
			_bannerView.Show();
		}
	}

	public void Hide()
	{
		if (_bannerView != null)
		{
			_bannerView.Hide();
		}
	}

	private void HandleAdLoaded(object sender, EventArgs e)
	{
		if (onAdLoaded != null)
		{
			onAdLoaded();
		}
	}

	private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		// The failure is logged before anyone listening is told.
		Debug.Log("AdmobBanner - failed to load : " + e.Message);
		if (onAdFailedToLoad != null)
		{
			onAdFailedToLoad();
		}
	}
}
