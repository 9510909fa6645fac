// Stand-in for the StartApp SDK (StartApp), an ad service that can't be reached here: an ad loads
// only while the stand-in-only switch fill is on.
using UnityEngine;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public interface AdEventListener
        {
            void onReceiveAd();
            void onFailedToReceiveAd();
        }

        /// <summary>
        /// Stand-in only: whether the network has an ad to give.
        /// </summary>
        public static bool fill;
        static bool loaded;

        public static void init()
        {
            Player.Print("StartApp init");
        }

        public static void loadAd(AdEventListener listener = null)
        {
            loaded = fill;
            Player.Print(loaded ? "StartApp ad: loaded" : "StartApp ad: no fill");
            if (listener != null && loaded)
            {
                listener.onReceiveAd();
            }
            else if (listener != null)
            {
                listener.onFailedToReceiveAd();
            }
        }

        /// <summary>
        /// Shows a loaded ad once and says whether it did.
        /// </summary>
        public static bool showAd()
        {
            Player.Print(loaded ? "StartApp ad: shown" : "StartApp ad: no ad to show");
            bool shown = loaded;
            loaded = false;
            return shown;
        }

        /// <summary>
        /// True when a loaded ad takes the back press.
        /// </summary>
        public static bool onBackPressed(string gameObjectName)
        {
            return loaded && showAd();
        }
    }
}
