/*
 * Chooses which ad network fills the banner, the rectangle and each interstitial by a weighted
 * random draw over per-network percentages. The percentages come from
 * NetworkManager.instance.AdData once it has initialized, and from the constants below otherwise.
 * Start, and any resume from pause, run the one-time SDK setup and then InitializedAd, whose two
 * coroutines wait for the remote settings, fill the weight tables and call InitBanner and
 * InitRectangle. A network whose banner or rectangle fails to load is removed from its table and
 * the draw is repeated. Showing the rectangle hides the banner, and hiding it brings the banner
 * back; rewarded video results go to PB_GameController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AudienceNetwork;
using MobileAdSize = GoogleMobileAds.Api.AdSize;
using AdPosition = GoogleMobileAds.Api.AdPosition;
using GoogleMobileAds.Common;
using UnityEngine.Advertisements;//unity ad

public class AdController : MonoBehaviour
{

    // 入稿は定数
    private const int DEFAULT_ADMOB_BANNER_PERCENTAGE = 35;
    private const int DEFAULT_ADGEN_BANNER_PERCENTAGE = 35;
    private const int DEFAULT_FAN_BANNER_PERCENTAGE = 30;
    private const int DEFAULT_ADX_BANNER_PERCENTAGE = 0;

    private const int DEFAULT_ADMOB_INTERSTITIAL_PERCENTAGE = 65;
    private const int DEFAULT_ADGEN_INTERSTITIAL_PERCENTAGE = 5;
    private const int DEFAULT_FAN_INTERSTITIAL_PERCENTAGE = 30;
    private const int DEFAULT_IMOBILE_INTERSTITIAL_PERCENTAGE = 0;
    private const int DEFAULT_ADX_INTERSTITIAL_PERCENTAGE = 0;

    private const int DEFAULT_ADGEN_RECTANGLE_PERCENTAGE = 30;
    private const int DEFAULT_FAN_RECTANGLE_PERCENTAGE = 35;
    private const int DEFAULT_ADMOB_RECTANGLE_PERCENTAGE = 35;
    private const int DEFAULT_ADX_RECTANGLE_PERCENTAGE = 0;

    // EGから配信設定情報を取れなかった際にデフォルト値を使うまで待つ時間
    private const float REMOTE_AD_TIME_OUT = 10;
    /// <summary>
    /// Seconds spent waiting for NetworkManager to initialize; InitializedAd resets it and both
    /// init coroutines add the frame time to it, each falling back to the defaults once it passes
    /// REMOTE_AD_TIME_OUT.
    /// </summary>
    private float remoteAdWaitTime;

    // 入稿を読み込んだもの
    private enum BannerType
    {
        /// <summary>
        /// None is never added to a table; it only marks that no network is in use, so ShowBanner
        /// and ShowRectangle do nothing for it.
        /// </summary>
        None,
        AdMob,
        Facebook,
        AdGeneration,
        Adx
    }
    /// <summary>
    /// There is no None member here, because the interstitial table is rebuilt on every
    /// ShowInterstatial call and an exhausted draw simply returns.
    /// </summary>
    private enum InterstitialType
    {
        AdMob,
        Facebook,
        AdGeneration,
        Imobile,
        Adx
    }
    private enum RectangleType
    {
        None,
        AdMob,
        Facebook,
        AdGeneration,
        Adx
    }
    /// <summary>
    /// SortedDictionary enumerates Keys and Values in the same key order (the enums' declared
    /// order), which is what lets an index drawn from Values.ToList() be looked up in
    /// Keys.ToList().
    /// </summary>
    private SortedDictionary<BannerType, int> _bannerTypes;
    private SortedDictionary<RectangleType, int> _rectangleTypes;

    [SerializeField]
    private MaioUser maioUser;
    [SerializeField]
    private AdMobInterstatial admobInste;
    [SerializeField]
    private AdMobInterstatial adxInste;
    [SerializeField]
    private AdmobBanner admobBanner;
    [SerializeField]
    private AdmobBanner admobRectangleBanner;
    [SerializeField]
    private AdmobBanner adxBanner;
    [SerializeField]
    private AdmobBanner adxRectangleBanner;
    [SerializeField]
    private FacebookAdView fanBanner;
    [SerializeField]
    private FacebookAdView fanRectangle;
    [SerializeField]
    private ADGBannerAndInterstitial adgBannerAndInterstitial;
    [SerializeField]
    private ADGRectangle adgRectangle;

    /// <summary>
    /// Recreated after every close by InitializeFacebookInterstitial, so it always refers to the ad
    /// currently loading or loaded.
    /// </summary>
    private InterstitialAd interstitialAd;
    [SerializeField]
    private ImobileFullScreenAd imobileInterstitial;

    public MaioUser Maio { get { return maioUser; } }

    /// <summary>
    /// Set by the latest draw; ShowBanner and ShowRectangle switch on these values. Both start at
    /// None, the enums' zero value, until a draw picks a network.
    /// </summary>
    private BannerType _currentBannerType;
    private RectangleType _currentRectangleType;

    /// <summary>
    /// Set by the load callback and cleared on a load error or close; ShowInterstatial shows the
    /// Facebook ad only while it is true.
    /// </summary>
    private bool isFacebookInterstitialLoaded;

    /// <summary>
    /// True between ShowRectangle and HideRectangle; while it is set, ShowBanner returns at once,
    /// so a banner load callback cannot cover the rectangle.
    /// </summary>
    private bool _isRectangleShow;

    /// <summary>
    /// Set while the matching coroutine runs, so Start or a resume does not start InitializedAd
    /// again while either table is still being built.
    /// </summary>
    private bool initializingBanner;
    private bool initializingRect;
    /// <summary>
    /// Keeps SetAdInfomation to a single run per AdController, even across pause and resume.
    /// </summary>
    private bool setAdInformation;

    public static AdController instance;
    /// <summary>
    /// Set by the VIDEOSTOPPED event and read, then cleared, when HIDDENREWARDED arrives.
    /// </summary>
    private bool isEndVideo;   //リワードのインステ動画に使用        

    public AdController Instance { get { return instance; } }


    // --------------------------------------- Function ---------------------------------------
    #region Function

    /// <summary>
    /// 開始時に参照を入れる
    /// </summary>
    void Awake()
    {
        // A second AdController destroys its own GameObject, so instance keeps pointing at the
        // first one and its SDK setup is not repeated.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    /// <summary>
    /// 初回起動時は広告の情報等をとってくる（Awake→Start）
    /// </summary>
    void Start()
    {
        Debug.Log("AdController - Start");
        // Start and the resume path share these guards: SDK setup happens once, and ad init is
        // skipped while either coroutine is still running.
        if (!setAdInformation)
        {
            SetAdInfomation();
        }
        if (!initializingBanner && !initializingRect)
        {
            InitializedAd();
        }
    }

    /// <summary>
    /// 一時的に新生した場合に広告を初期化する
    /// </summary>
    /// <param name="isPause"></param>
    void OnApplicationPause(bool isPause)
    {
        Debug.Log("AdController - OnApplicationPause");
        // Only a resume (isPause false) acts. It rebuilds both weight tables and redraws, so
        // networks removed after earlier load failures get another chance.
        if (!isPause)
        {
            if (!setAdInformation)
            {
                SetAdInfomation();
            }
            if (!initializingBanner && !initializingRect)
            {
                InitializedAd();
            }
        }
    }

    #endregion Function

    // --------------------------------Initialized once per time------------------------------
    #region Initialized once per time

    /// <summary>
    /// 広告の情報等をとってくる（アプリ起動中一時のみ）
    /// </summary>
    private void SetAdInfomation()
    {
        Debug.Log("NetworkManager - SetAdInfomation");

        // アップレビン広告の初期化
        AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
        // The listener is identified by this GameObject's name; onAppLovinEventReceived handles
        // the resulting event strings and loads the next rewarded ad after each one is hidden.
        AppLovin.InitializeSdk();
        AppLovin.SetUnityAdListener(gameObject.name);//Gameobjectにメソッドを渡す
        AppLovin.LoadRewardedInterstitial();//広告をキャッシュする

        // インステ広告の初期化
        adgBannerAndInterstitial.InitInterstitial();
        InitializeFacebookInterstitial();
        admobInste.Initialize("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
        adxInste.Initialize("unexpected_platform");
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

        setAdInformation = true;
        Debug.Log("NetworkManager - SetAdInfomation - setAdInformation = true");
    }

    #endregion Initialized once per time

    // ------------------------------ Initialized once per reboot -----------------------------
    #region Initialized once per reboot

    /// <summary>
    /// 広告の初期化
    /// </summary>
    private void InitializedAd()
    {
        Debug.Log("NetworkManager - InitializedAd");

        // Both coroutines add to this one counter, so it is zeroed here before either starts.
        remoteAdWaitTime = 0f;
        StartCoroutine(BannerRemoteAdInitialize());
        StartCoroutine(RectangleRemoteAdInitialize());
    }

    /// <summary>
    /// EGから配信設定情報をとってきてバナー広告の初期化
    /// </summary>
    private IEnumerator BannerRemoteAdInitialize()
    {
        // Set before the first yield, so a pause and resume during the wait sees the coroutine as
        // running.
        initializingBanner = true;
        Debug.Log("NetworkManager - BannerRemoteAdInitialize - initializingBanner = true");

        // バナー広告を初期化
        _bannerTypes = new SortedDictionary<BannerType, int>();

        // Polls once per frame. After a timeout the check below still finds Initialized false and
        // the defaults are used.
        while (!NetworkManager.instance.Initialized)
        {
            remoteAdWaitTime += Time.deltaTime;
            if (remoteAdWaitTime > REMOTE_AD_TIME_OUT)
            {
                break;
            }
            yield return null;
        }

        if (NetworkManager.instance.Initialized)
        {
Debug.Log(NetworkManager.instance.AdData.banr_adgen + ", " + NetworkManager.instance.AdData.banr_fan
+ ", " + NetworkManager.instance.AdData.banr_admob + ", " + NetworkManager.instance.AdData.banr_adx);
            // The remote values are strings; int.Parse throws on anything that is not a whole
            // number, and then InitBanner is not reached.
            _bannerTypes.Add(BannerType.AdGeneration, int.Parse(NetworkManager.instance.AdData.banr_adgen));
            _bannerTypes.Add(BannerType.Facebook, int.Parse(NetworkManager.instance.AdData.banr_fan));
            _bannerTypes.Add(BannerType.AdMob, int.Parse(NetworkManager.instance.AdData.banr_admob));
            _bannerTypes.Add(BannerType.Adx, int.Parse(NetworkManager.instance.AdData.banr_adx));
        }
        else
        {
            _bannerTypes.Add(BannerType.AdGeneration, DEFAULT_ADGEN_BANNER_PERCENTAGE);
            _bannerTypes.Add(BannerType.Facebook, DEFAULT_FAN_BANNER_PERCENTAGE);
            _bannerTypes.Add(BannerType.AdMob, DEFAULT_ADMOB_BANNER_PERCENTAGE);
            _bannerTypes.Add(BannerType.Adx, DEFAULT_ADX_BANNER_PERCENTAGE);
        }
        // Starts the draw and the load; the load result arrives later through the callbacks that
        // InitBanner sets.
        InitBanner();

        initializingBanner = false;
        Debug.Log("NetworkManager - BannerRemoteAdInitialize - initializingBanner = false");
    }

    /// <summary>
    /// EGから配信設定情報をとってきて長方形広告の初期化
    /// </summary>
    private IEnumerator RectangleRemoteAdInitialize()
    {
        // Same wait, choice of source and parsing as BannerRemoteAdInitialize, applied to the
        // rectangle table.
        initializingRect = true;
        Debug.Log("NetworkManager - RectangleRemoteAdInitialize - initializingRect = true");

        // 長方形広告を初期化
        _rectangleTypes = new SortedDictionary<RectangleType, int>();

        while (!NetworkManager.instance.Initialized)
        {
            remoteAdWaitTime += Time.deltaTime;
            if (remoteAdWaitTime > REMOTE_AD_TIME_OUT)
            {
                break;
            }
            yield return null;
        }

        if (NetworkManager.instance.Initialized)
        {
Debug.Log(NetworkManager.instance.AdData.rect_adgen + ", " + NetworkManager.instance.AdData.rect_fan
+ ", " + NetworkManager.instance.AdData.rect_admob + ", " + NetworkManager.instance.AdData.rect_adx);
            _rectangleTypes.Add(RectangleType.AdGeneration, int.Parse(NetworkManager.instance.AdData.rect_adgen));
            _rectangleTypes.Add(RectangleType.Facebook, int.Parse(NetworkManager.instance.AdData.rect_fan));
            _rectangleTypes.Add(RectangleType.AdMob, int.Parse(NetworkManager.instance.AdData.rect_admob));
            _rectangleTypes.Add(RectangleType.Adx, int.Parse(NetworkManager.instance.AdData.rect_adx));
        }
        else
        {
            _rectangleTypes.Add(RectangleType.AdGeneration, DEFAULT_ADGEN_RECTANGLE_PERCENTAGE);
            _rectangleTypes.Add(RectangleType.Facebook, DEFAULT_FAN_RECTANGLE_PERCENTAGE);
            _rectangleTypes.Add(RectangleType.AdMob, DEFAULT_ADMOB_RECTANGLE_PERCENTAGE);
            _rectangleTypes.Add(RectangleType.Adx, DEFAULT_ADX_RECTANGLE_PERCENTAGE);
        }
        InitRectangle();

        initializingRect = false;
        Debug.Log("NetworkManager - RectangleRemoteAdInitialize - initializingRect = false");
    }

    /// <summary>
    /// facebookのインステの初期化
    /// </summary>
    private void InitializeFacebookInterstitial()
    {
        var placement_id = "YOUR_FAN_INTERSTITIAL_PLACEMENT_ID";
        // A new InterstitialAd is made for each load. The close handler disposes the shown ad and
        // calls this method again, so isFacebookInterstitialLoaded stays false until the next ad
        // arrives.
        interstitialAd = new InterstitialAd(placement_id);
        interstitialAd.Register(gameObject);

        interstitialAd.InterstitialAdDidLoad = () => { isFacebookInterstitialLoaded = true; };
        interstitialAd.InterstitialAdDidFailWithError = (string error) =>
        {
            Debug.Log("InterstitialAdDidFailWithError " + error);
            isFacebookInterstitialLoaded = false;
        };
        interstitialAd.InterstitialAdDidClose = () =>
        {
            isFacebookInterstitialLoaded = false;
            interstitialAd.Dispose();
            InitializeFacebookInterstitial();
        };

        interstitialAd.LoadAd();
    }

    /// <summary>
    /// インステ広告を表示する
    /// </summary>
    public void ShowInterstatial()
    {
        // Rebuilt on each call, so a network skipped now because it had nothing ready is tried
        // again next time.
        var dictionary = new SortedDictionary<InterstitialType, int>();
        if (NetworkManager.instance.Initialized)
        {
            dictionary.Add(InterstitialType.AdGeneration, int.Parse(NetworkManager.instance.AdData.inst_adgen));
            dictionary.Add(InterstitialType.Facebook, int.Parse(NetworkManager.instance.AdData.inst_fan));
            dictionary.Add(InterstitialType.AdMob, int.Parse(NetworkManager.instance.AdData.inst_admob));
            dictionary.Add(InterstitialType.Imobile, int.Parse(NetworkManager.instance.AdData.inst_imobile));
            dictionary.Add(InterstitialType.Adx, int.Parse(NetworkManager.instance.AdData.inst_adx));
        }
        else
        {
            dictionary.Add(InterstitialType.AdGeneration, DEFAULT_ADGEN_INTERSTITIAL_PERCENTAGE);
            dictionary.Add(InterstitialType.Facebook, DEFAULT_FAN_INTERSTITIAL_PERCENTAGE);
            dictionary.Add(InterstitialType.AdMob, DEFAULT_ADMOB_INTERSTITIAL_PERCENTAGE);
            dictionary.Add(InterstitialType.Imobile, DEFAULT_IMOBILE_INTERSTITIAL_PERCENTAGE);
            dictionary.Add(InterstitialType.Adx, DEFAULT_ADX_INTERSTITIAL_PERCENTAGE);
        }

        // 全ての広告で表示されなかった場合はループが外に抜ける
        while (dictionary.Count > 0)
        {
            // Example with the defaults: in key order the weights are AdMob 65, Facebook 30,
            // AdGeneration 5, Imobile 0, Adx 0. If AdMob is drawn but admobInste has no loaded ad,
            // AdMob is removed and the next pass draws from Facebook 30, AdGeneration 5, Imobile
            // 0, Adx 0.
            var parcentageList = dictionary.Values.ToList();
            var interstitialTypeList = dictionary.Keys.ToList();

            var index = parcentageList.GetWeightRandomIndex();

            // 割り振られている広告をすべて表示できない状態だった場合はここでforから抜ける
            if (index == -1)
            {
                return;
            }

            // Each case returns right after showing; reaching the end of the switch means that
            // network had no ad ready.
            var interstitialType = interstitialTypeList[index];
            switch (interstitialType)
            {
                case InterstitialType.AdGeneration:
                    Debug.Log("InterstitialType.AdGeneration");
                    if (adgBannerAndInterstitial.CanCallADG())
                    {
                        adgBannerAndInterstitial.ShowInterstitial();
                        return;
                    }
                    break;
                case InterstitialType.Facebook:
                    Debug.Log("InterstitialType.Facebook");
                    if (isFacebookInterstitialLoaded)
                    {
                        interstitialAd.Show();
                        return;
                    }
                    break;
                case InterstitialType.AdMob:
                    Debug.Log("InterstitialType.AdMob");
                    if (admobInste.IsLoaded())
                    {
                        admobInste.Show();
                        return;
                    }
                    break;
                case InterstitialType.Imobile:
                    Debug.Log("InterstitialType.Imobile");
                    if (imobileInterstitial.IsReady())
                    {
                        imobileInterstitial.showAd();
                        return;
                    }
                    break;
                case InterstitialType.Adx:
                    Debug.Log("InterstitialType.Adx");
                    if (adxInste.IsLoaded())
                    {
                        adxInste.Show();
                        return;
                    }
                    break;
            }
            Debug.Log("Remove " + interstitialType);
            // Each pass either returns or removes one key, so the loop ends after at most five
            // passes.
            dictionary.Remove(interstitialType);
        }
    }

    /// <summary>
    /// 長方形広告の初期化
    /// </summary>
    private void InitRectangle()
    {
        // The table becomes empty once OnRectangleLoadFailure has removed every network; None
        // makes ShowRectangle display nothing.
        if (_rectangleTypes.Count <= 0) // もし設定されている広告がなかった場合はこの時点で終了
        {
            _currentRectangleType = RectangleType.None;
            return;
        }

        // ランダムでTypeを決定
        var parcentageList = _rectangleTypes.Values.ToList();
        var index = parcentageList.GetWeightRandomIndex();
        if (index == -1) // もし入稿をすべて出来なかった場合はこの時点で終了
        {
            _currentRectangleType = RectangleType.None;
            return;
        }
        // The Keys index matches the Values index because both follow the same sorted key order.
        _currentRectangleType = _rectangleTypes.Keys.ToList()[index];

        Debug.Log("InitRectangle " + _currentRectangleType);
        // These cases only start a load; nothing appears until ShowRectangle. The banner path is
        // different, because it shows the banner as soon as it loads.
        switch (_currentRectangleType)
        {
            // faceBookの長方形広告
            case RectangleType.Facebook:
               // On failure the view is hidden and the network dropped; OnRectangleLoadFailure
               // then calls InitRectangle again with one candidate fewer.
               fanRectangle.onDidFailWithError = () =>
                {
                    fanRectangle.Hide();
                    OnRectangleLoadFailure(RectangleType.Facebook);
                };
                fanRectangle.Init("YOUR_FAN_RECTANGLE_PLACEMENT_ID", AdSize.RECTANGLE_HEIGHT_250);
                break;

            // ADGの長方形広告
            case RectangleType.AdGeneration:
                adgRectangle.InitBanner();
                // For ADG, failure is reported only through onExceedErrorLimit.
                adgRectangle.onExceedErrorLimit = () => { OnRectangleLoadFailure(RectangleType.AdGeneration); };
                break;

            // AdMobの長方形広告
            case RectangleType.AdMob:
                admobRectangleBanner.Init("YOUR_ADMOB_RECTANGLE_UNIT_ID", MobileAdSize.MediumRectangle, AdPosition.Top);
                admobRectangleBanner.onAdFailedToLoad = () =>
                {
                    admobRectangleBanner.Hide();
                    OnRectangleLoadFailure(RectangleType.AdMob);
                };
                break;

            // Adxの長方形広告
            case RectangleType.Adx:
                adxRectangleBanner.Init("unexpected_platform", MobileAdSize.MediumRectangle, AdPosition.Top);
                adxRectangleBanner.onAdFailedToLoad = () =>
                {
                    adxRectangleBanner.Hide();
                    OnRectangleLoadFailure(RectangleType.Adx);
                };
                break;
        }
    }

    #endregion Initialized once per reboot

    // ---------------------------------- Ad Show / Hide-------------------------------------
    #region Ad Show / Hide

    /// <summary>
    /// faceBookの長方形広告
    /// </summary>
    /// <param name="verticalType">Vertical type.</param>
    public void ShowRectangle(RectangleVertialType verticalType)
    {
        // Set first, so that ShowBanner, which the banner load callbacks call, stays a no-op while
        // the rectangle is up.
        _isRectangleShow = true;
        // With None no case matches, so nothing is shown, but the banner is still hidden below.
        switch (_currentRectangleType)
        {
            case RectangleType.Facebook:
                switch (verticalType)
                {
                    case RectangleVertialType.Center:
                        fanRectangle.ShowRectangleCenter();
                        break;
                    case RectangleVertialType.Top:
                        fanRectangle.ShowRectangleTop();
                        break;
                }
                break;
            case RectangleType.AdGeneration:
                adgRectangle.ShowRectangle(verticalType);
                break;
            case RectangleType.AdMob:
                admobRectangleBanner.Show();
                break;
            case RectangleType.Adx:
                adxRectangleBanner.Show();
                break;
        }
        // Hides all four banner views, not only the current one.
        HideBanner();
    }

    /// <summary>
    /// 長方形を隠す
    /// </summary>
    public void HideRectangle()
    {
        // Makes repeated calls harmless and keeps ShowBanner from running when no rectangle was
        // shown.
        if (!_isRectangleShow)
        {
            return;
        }
        _isRectangleShow = false;
        // Every rectangle view is hidden whichever network is current. FacebookAdView.Hide also
        // disposes its view and requests a new one, so a FAN rectangle is reloaded for the next
        // ShowRectangle.
        adgRectangle.HideBanner();
        fanRectangle.Hide();
        admobRectangleBanner.Hide();
        adxRectangleBanner.Hide();
        // Re-displays whichever banner network is current, or nothing for None.
        ShowBanner();
    }

    #endregion Ad Show / Hide

    // ---------------------------------- RewardMovie-------------------------------------
    #region RewardMovie

    /// <summary>
    /// リワード広告（アプリ運用時間を延長する広告）の動画を流す
    /// </summary>
    public void ShowApplovin()
    {
        // No readiness check is made here; the outcome comes back as event strings in
        // onAppLovinEventReceived.
        AppLovin.ShowRewardedInterstitial();//幅320はインタースティシャルは使ってはいけない
    }


    /// <summary>
    /// ユニティアドの広告を取得できるか確認
    /// </summary>
    /// <returns>true : 取得できる<br />false : 取得できない</returns>
    public bool IsReadyUnityAds()
    {
        return Advertisement.IsReady();
    }

    /// <summary>
    /// 芋の木収穫数動画を流す
    /// </summary>
    public void ShowUnityAdsRewardedAd()
    {
        // Nothing happens when no ad is ready. Callers that must react can check IsReadyUnityAds
        // first.
        if (IsReadyUnityAds())
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(options);
        }
    }

    /// <summary>
    /// 動画の指定
    /// </summary>
    /// <param name="result">Result.</param>
    void HandleShowResult(ShowResult result)
    {
        // Only Finished grants the reward; Skipped reports neither success nor failure to
        // PB_GameController.
        switch (result)
        {
            // 見せた判定
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                PB_GameController.instance.MovieAdSuccess();
                break;

            // 見せていない判定、スキップ
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;

            // 広告がなかった際の判定
            case ShowResult.Failed:
                PB_GameController.instance.MovieAdFailure();
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }



    /// <summary>
    /// アップレビン広告のevent.
    /// </summary>
    /// <param name="ev">Ev.</param>
    private void onAppLovinEventReceived(string ev)
    {
        // Events are matched by substring, in this order. A failed load is passed on as a movie
        // failure.
        Debug.Log("ApplovinEvent : "+ev);
		//広告の動画が終わって「HIDDENREWARDED」が来たらリワード処理
		if(ev.Contains("HIDDENREWARDED")){            
			// The reward is given only if VIDEOSTOPPED arrived first; the next ad is loaded and the
			// flag cleared either way for the next showing.
			if(isEndVideo){
				PB_GameController.instance.MovieAdSuccess();
            }
            AppLovin.LoadRewardedInterstitial();
            isEndVideo = false;
        }else if (ev.Contains("LOADEDREWARDED")){
            // A loaded ad is no failure: nothing to report.
        // イベントが失敗したとき
        }else if (ev.Contains("LOADREWARDEDFAILED")){
            PB_GameController.instance.MovieAdFailure();
		//広告動画が終了したとき
		}else if(ev.Contains("VIDEOSTOPPED")){
			isEndVideo = true;
		}

    }
    #endregion RewardMovie

    // ---------------------------------- Destroy -------------------------------------
    #region Destroy

    /// <summary>
    /// 忘れずにインタースティシャルは解放
    /// </summary>
    void OnDestroy()
    {
        // Only the Facebook interstitial is disposed here.
        if (interstitialAd != null) {
			interstitialAd.Dispose ();
		}
    }

    #endregion Destroy

    // ---------------------------------- Ad pertime Initialize -------------------------------------
    #region Ad pertime Initialize

    /// <summary>
    /// 広告の初期化（毎時呼び出す）
    /// 入稿情報に従ってバナー広告の配信割合を変更
    /// </summary>
    private void InitBanner()
    {
        // The table becomes empty after OnBannerLoadFailure has removed every network.
        if (_bannerTypes.Count <= 0) // もし設定されている広告がなかった場合はこの時点で終了
        {
            _currentBannerType = BannerType.None;
            return;
        }

        // ランダムでTypeを決定
        var parcentageList = _bannerTypes.Values.ToList();
        // With the defaults the list in key order is AdMob 35, Facebook 30, AdGeneration 35, Adx
        // 0. After AdMob fails once it becomes Facebook 30, AdGeneration 35, Adx 0.
        var index = parcentageList.GetWeightRandomIndex();
        if (index == -1) // もし入稿が全て出来なかった場合はこの時点で終了
        {
            _currentBannerType = BannerType.None;
            return;
        }
        _currentBannerType = _bannerTypes.Keys.ToList()[index];

        Debug.Log("InitBanner " + _currentBannerType);
        switch (_currentBannerType)
        {
            // AdMobが選ばれた場合
            case BannerType.AdMob:
                {
                    // Callbacks are set before Init, so a result raised during the load is
                    // handled. On load the banner is shown unless a rectangle is up.
                    admobBanner.onAdLoaded = () => { ShowBanner(); };
                    admobBanner.onAdFailedToLoad = () =>
                    {
                        admobBanner.Hide();
                        OnBannerLoadFailure(BannerType.AdMob);
                    };
                    admobBanner.Init("YOUR_ADMOB_BANNER_UNIT_ID", MobileAdSize.Banner, AdPosition.Top);
                    break;
                }
            // FANが選ばれた場合
            case BannerType.Facebook:
                {
                    fanBanner.onViewDidLoad = () => { ShowBanner(); };
                    fanBanner.onDidFailWithError = () =>
                    {
                        fanBanner.Hide();
                        OnBannerLoadFailure(BannerType.Facebook);
                    };
                    fanBanner.Init("YOUR_FAN_BANNER_PLACEMENT_ID", AdSize.BANNER_HEIGHT_50);
                    break;
                }
            // ADGが選ばれた場合
            case BannerType.AdGeneration:
                {
                    // ADG's banner is shown right away instead of waiting for a load callback; its
                    // only failure path is onExceedErrorLimit.
                    adgBannerAndInterstitial.InitBanner();
                    adgBannerAndInterstitial.onExceedErrorLimit = () => { OnBannerLoadFailure(BannerType.AdGeneration); };
                    ShowBanner();
                    break;
                }
            // Adxが選ばれた場合
            case BannerType.Adx:
                {
                    adxBanner.onAdLoaded = () => { ShowBanner(); };
                    adxBanner.onAdFailedToLoad = () =>
                    {
                        adxBanner.Hide();
                        OnBannerLoadFailure(BannerType.Adx);
                    };
                    adxBanner.Init("unexpected_platform", MobileAdSize.Banner, AdPosition.Top);
                    break;
                }
        }
    }

    /// <summary>
    /// 指定されたバナーを表示する
    /// </summary>
    private void ShowBanner()
    {
        // While the rectangle is up the banner stays hidden; HideRectangle calls this method again
        // afterwards.
        if (_isRectangleShow)
        {
            return;
        }

        Debug.Log("ShowBanner " + _currentBannerType);
        // None matches no case, so no banner is shown.
        switch (_currentBannerType)
        {
            case BannerType.AdMob:
                admobBanner.Show();
                break;
            case BannerType.Facebook:
                fanBanner.ShowBanner();
                break;
            case BannerType.AdGeneration:
                adgBannerAndInterstitial.ShowBanner();
                break;
            case BannerType.Adx:
                adxBanner.Show();
                break;
        }
    }

    /// <summary>
    /// 表示中の広告を隠す
    /// </summary>
    private void HideBanner()
    {
        // FacebookAdView.Hide disposes the view and requests a new one, and that load calls
        // ShowBanner again; the _isRectangleShow check keeps it hidden while the rectangle is up.
        admobBanner.Hide();
        fanBanner.Hide();
        adgBannerAndInterstitial.HideBanner();
        adxBanner.Hide();
    }

    /// <summary>
    /// バナー表示失敗した際の処理
    /// トライする広告を変更する
    /// </summary>
    /// <param name="bannerType">Banner type.</param>
    private void OnBannerLoadFailure(BannerType bannerType)
    {
        // Removing the key before redrawing shrinks the table by one per failure, so at most four
        // redraws happen before the table is empty and None is chosen.
        _bannerTypes.Remove(bannerType);
        InitBanner();
    }

    /// <summary>
    /// 長方形の表示失敗時の処理
    /// トライする広告を変更する
    /// </summary>
    /// <param name="rectangleType">Rectangle type.</param>
    private void OnRectangleLoadFailure(RectangleType rectangleType)
    {
        // Same narrowing as OnBannerLoadFailure, applied to the rectangle table.
        _rectangleTypes.Remove(rectangleType);
        InitRectangle();
    }

    #endregion Ad pertime Initialize
}
