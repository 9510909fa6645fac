// Stand-in for the Chartboost SDK (ChartboostSDK), an ad service that can't be reached here: an
// interstitial caches only while the stand-in-only switch fill is on.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;

        CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError
    {
        NoAdFound
    }

    public static class Chartboost
    {
        /// <summary>
        /// Stand-in only: whether the network has an ad to give.
        /// </summary>
        public static bool fill;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        static bool cached;

        public static void cacheInterstitial(CBLocation location)
        {
            cached = fill;
            Player.Print("Chartboost interstitial " + location + (fill ? ": cached" : ": no fill"));
            if (cached)
            {
                didCacheInterstitial?.Invoke(location);
            }
            else
            {
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
            }
        }

        /// <summary>
        /// Shows a cached ad once.
        /// </summary>
        public static void showInterstitial(CBLocation location)
        {
            Player.Print("Chartboost interstitial " + location + (cached ? ": shown" : ": no ad to show"));
            cached = false;
        }
    }
}
