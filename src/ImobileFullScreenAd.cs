/*
 * Registers one i-mobile full-screen spot and tracks whether it has an ad ready. Start registers
 * the spot, starts it and adds this GameObject as its observer; the imobileSdkAdsSpot handlers set
 * _isReady when the spot is ready and clear it on show or failure.
 */
using UnityEngine;

public class ImobileFullScreenAd : MonoBehaviour {
	/// <summary>
	/// Static, so registration happens only once per process, even if several instances run Start.
	/// </summary>
	static bool _isRegister = false;
	bool _isReady;

	void Start()
	{
		if (!_isRegister)
		{
			_isRegister = true;
			IMobileSdkAdsUnityPlugin.registerFullScreen ("YOUR_IMOBILE_PUBLISHER_ID", "YOUR_IMOBILE_MEDIA_ID", "YOUR_IMOBILE_SPOT_ID");
			// スポット初期化
			IMobileSdkAdsUnityPlugin.start ("YOUR_IMOBILE_SPOT_ID");
			// スポットの状態変化を監視するObserverを登録
			IMobileSdkAdsUnityPlugin.addObserver (this.gameObject.name);
		}
	}

	public void showAd()
	{
		IMobileSdkAdsUnityPlugin.show ("YOUR_IMOBILE_SPOT_ID");
	}

	public bool IsReady()
	{
		return _isReady;
	}

	void imobileSdkAdsSpotDidReady( string value )
	{
		Debug.Log ("imobileSdkAdsSpotDidReady " + value);
		_isReady = true;
	}

	void imobileSdkAdsSpotDidShow( string value )
	{
		Debug.Log ("imobileSdkAdsSpotDidShow " + value);
		_isReady = false;
	}

	void imobileSdkAdsSpotDidFail( string spotIdAndFailReason )
	{
		Debug.Log ("imobileSdkAdsSpotDidFail " + spotIdAndFailReason);
		_isReady = false;
	}
}
