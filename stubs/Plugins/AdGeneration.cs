// Stands in for the AdGeneration SDK that the game's ADG wrappers call: loads succeed at once,
// shows print. The callbacks are public delegates a test can raise.
using System;
using UnityEngine;

namespace AdGeneration
{
    public class ADGView
    {
        readonly string locationId;
        bool shown;

        public Action OnReceiveAd;
        public Action<string> OnFailedToReceiveAd;

        public ADGView(string locationId) { this.locationId = locationId; }

        public void LoadRequest()
        {
            if (OnReceiveAd != null) OnReceiveAd();
        }

        public void Show(float x, float y)
        {
            shown = true;
            Debug.Log("ADG " + locationId + " shown at (" + x + ", " + y + ")");
        }

        public void Hide()
        {
            if (shown) Debug.Log("ADG " + locationId + " hidden");
            shown = false;
        }
    }

    public class ADGInterstitial
    {
        readonly string locationId;

        public Action OnReceiveAd;
        public Action<string> OnFailedToReceiveAd;
        public Action OnCloseInterstitial;

        public ADGInterstitial(string locationId) { this.locationId = locationId; }

        public void LoadRequest()
        {
            if (OnReceiveAd != null) OnReceiveAd();
        }

        /// <summary>The user sees the interstitial and closes it.</summary>
        public void Show()
        {
            Debug.Log("ADG interstitial shown: " + locationId);
            if (OnCloseInterstitial != null) OnCloseInterstitial();
        }
    }
}
