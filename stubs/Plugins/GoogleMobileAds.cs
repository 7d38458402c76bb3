// Stands in for the Google Mobile Ads plug-in (AdMob and Ad Exchange): loads succeed at once,
// shows print what the user would see. The callbacks are public delegates a test can raise.
using System;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}

namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdSize
    {
        AdSize(string name) { Name = name; }

        public static readonly AdSize Banner = new AdSize("Banner");
        public static readonly AdSize MediumRectangle = new AdSize("MediumRectangle");

        public string Name { get; private set; }
    }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device id is dropped here, whereas the plug-in's builder adds it to the request
            /// as a test device.
            /// </summary>
            public Builder AddTestDevice(string deviceId) { return this; }

            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded;

        public EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { unitId = adUnitId; }

        public void LoadAd(AdRequest request) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        /// <summary>The user sees the interstitial and closes it.</summary>
        public void Show()
        {
            Debug.Log("AdMob interstitial shown: " + unitId);
            loaded = false;
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy() { loaded = false; }
    }

    public class BannerView
    {
        readonly string unitId;
        readonly AdSize size;
        readonly AdPosition position;
        bool shown;

        public EventHandler<EventArgs> OnAdLoaded;
        public EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition adPosition)
        {
            unitId = adUnitId;
            size = adSize;
            position = adPosition;
        }

        /// <summary>
        /// Loading shows nothing here until Show is called, whereas the plug-in displays a banner
        /// as soon as it loads.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            shown = true;
            Debug.Log("AdMob " + size.Name + " shown at " + position + ": " + unitId);
        }

        public void Hide()
        {
            if (shown) Debug.Log("AdMob " + size.Name + " hidden: " + unitId);
            shown = false;
        }

        public void Destroy() { shown = false; }
    }
}
