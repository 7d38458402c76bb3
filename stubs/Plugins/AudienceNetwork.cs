// Stands in for the Facebook Audience Network plug-in: loads succeed at once, shows print what the
// user would see. The callbacks are public delegates a test can raise.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize
    {
        BANNER_HEIGHT_50,
        RECTANGLE_HEIGHT_250
    }

    public class AdView : IDisposable
    {
        readonly string placementId;
        readonly AdSize size;
        bool disposed;

        public Action AdViewDidLoad;
        public Action<string> AdViewDidFailWithError;
        public Action AdViewWillLogImpression;
        public Action AdViewDidClick;

        public AdView(string placementId, AdSize size)
        {
            this.placementId = placementId;
            this.size = size;
        }

        public static implicit operator bool(AdView view) { return view != null && !view.disposed; }

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            if (AdViewDidLoad != null) AdViewDidLoad();
        }

        public bool Show(double y) { return Show(0, y, Utility.AdUtility.width(), 50); }

        public bool Show(double x, double y, double width, double height)
        {
            Debug.Log("FAN " + size + " shown at (" + x + ", " + y + ") " + width + "x" + height + ": " + placementId);
            if (AdViewWillLogImpression != null) AdViewWillLogImpression();
            return true;
        }

        public void Dispose() { disposed = true; }
    }

    public class InterstitialAd : IDisposable
    {
        readonly string placementId;

        public Action InterstitialAdDidLoad;
        public Action<string> InterstitialAdDidFailWithError;
        public Action InterstitialAdDidClose;

        public InterstitialAd(string placementId) { this.placementId = placementId; }

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            if (InterstitialAdDidLoad != null) InterstitialAdDidLoad();
        }

        /// <summary>The user sees the interstitial and closes it.</summary>
        public bool Show()
        {
            Debug.Log("FAN interstitial shown: " + placementId);
            if (InterstitialAdDidClose != null) InterstitialAdDidClose();
            return true;
        }

        /// <summary>
        /// Dispose is empty here, so the interstitial still loads and shows afterwards; the plug-in
        /// releases the native ad.
        /// </summary>
        public void Dispose() { }
    }
}

namespace AudienceNetwork.Utility
{
    public static class AdUtility
    {
        public static double width() { return Screen.width; }

        public static double height() { return Screen.height; }
    }
}
