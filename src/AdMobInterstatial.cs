/*
 * Holds one Google Mobile Ads interstitial for a given unit id and keeps it loading: Initialize
 * stores the id and makes the first request, and HandleAdClosed replaces the closed ad with a new
 * request. ShowInterstatial checks IsLoaded before calling Show, which has no check of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Common;
using GoogleMobileAds.Api;

/// <summary>
/// Wraps a Google Mobile Ads interstitial; a new request is made once the shown one is closed.
/// </summary>
public class AdMobInterstatial : MonoBehaviour
{
	/// <summary>
	/// Null until Initialize runs; the null check in IsLoaded covers that.
	/// </summary>
	private InterstitialAd _interstitial;
	private string _adUnitId = string.Empty;

	//閉じるボタンが押されたかどうか
	bool is_close_interstitial;


	void Awake()
	{

	}
	void Start()
	{

	}

    public void Initialize(string adUnitId)
	{
		_adUnitId = adUnitId;
		RequestInterstitial ();
	}

    public bool IsLoaded()
    {
        return _interstitial != null && _interstitial.IsLoaded();
    }

	public void Show ()
	{
		_interstitial.Show ();	
	}

	public void RequestInterstitial (  )
	{
        // Only a closed ad is destroyed here; HandleAdClosed sets the flag just before it calls
        // this method.
        if (is_close_interstitial)
        {
            _interstitial.Destroy();
        }
        _interstitial = new InterstitialAd(_adUnitId);
        _interstitial.OnAdClosed += HandleAdClosed;
        var request = new AdRequest.Builder()
            .AddTestDevice(string.Empty)
            .Build();
        _interstitial.LoadAd(request);
        is_close_interstitial = false;
	}

	private void HandleAdClosed(object sender, EventArgs e)
	{
		is_close_interstitial = true;
		RequestInterstitial ();
	}	
}
