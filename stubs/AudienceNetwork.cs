// Stand-in for the Facebook Audience Network SDK (AudienceNetwork), an ad service that can't be
// reached here: an interstitial fills only while the stand-in-only switch fill is on.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd
    {
        /// <summary>
        /// Stand-in only: whether the network has an ad to give.
        /// </summary>
        public static bool fill;
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick;
        public Action<string> InterstitialAdDidFailWithError;
        string placementId;
        GameObject owner;
        bool loaded;

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void Register(GameObject gameObject)
        {
            owner = gameObject;
        }

        public void LoadAd()
        {
            loaded = fill;
            Player.Print("Facebook interstitial " + placementId + " for " + owner.name + (fill ? ": loaded" : ": no fill"));
            if (loaded)
            {
                InterstitialAdDidLoad?.Invoke();
            }
            else
            {
                InterstitialAdDidFailWithError?.Invoke("No fill");
            }
        }

        /// <summary>
        /// Shows a loaded ad once.
        /// </summary>
        public void Show()
        {
            Player.Print("Facebook interstitial " + placementId + (loaded ? ": shown" : ": no ad to show"));
            if (loaded)
            {
                loaded = false;
                InterstitialAdWillLogImpression?.Invoke();
            }
        }

        /// <summary>
        /// Releases the ad: it no longer shows.
        /// </summary>
        public void Dispose()
        {
            loaded = false;
        }
    }
}
