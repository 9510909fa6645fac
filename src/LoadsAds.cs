/*
 * Runs a chain of interstitial ad networks and shows whichever one has an ad ready. Facebook,
 * Airpush and Chartboost each keep a loaded flag that their load callbacks set and their show
 * methods clear. ShowAd checks those flags in that order and otherwise falls back to StartApp. A
 * failed load hands off to the next network: Facebook to Chartboost, Chartboost to StartApp,
 * StartApp to Airpush. Other scripts reach it by SendMessage on the object named Main Camera, so
 * it receives those calls only when attached there.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using StartApp;
using AudienceNetwork;
using System;

public class LoadsAds : MonoBehaviour
{
    public Text text; IntPtr JavaClass;
    int BtnMyAppWall, BtnMyIcon, BtnBannerAd, BtnBanner360;
    private InterstitialAd FaceBookInter;
     AirPushAdHelper m_AirScript;

    startappCallBacks startappDelegates;
    /// <summary>
    /// Listener given to StartAppWrapper.loadAd; a failed StartApp load starts Airpush, the last
    /// step of the fallback chain, through a message to Main Camera.
    /// </summary>
    class startappCallBacks : StartAppWrapper.AdEventListener
    {
        /// <summary>
        /// No flag is set on success; ShowAd reaches StartApp only as its default branch.
        /// </summary>
        public void onReceiveAd()
        {

        }
        public void onFailedToReceiveAd()
        {
            GameObject.Find("Main Camera").SendMessage("LoadAirpush");

        }

    }
    IntPtr obj_Activity;
    /// <summary>
    /// Static, so it outlives this instance: only the first Start in the app process caches
    /// Chartboost and schedules the opening ad.
    /// </summary>
    static bool firstAdScheduled = false;

    bool isLoadedFaceBook, isLoadedAirpush, isLoadedStartApp,isLoadedChartboost;

    /// <summary>
    /// Chartboost reports cache results through static events, and these handlers are the only
    /// place isLoadedChartboost becomes true and a failed cache moves on to StartApp.
    /// </summary>
    private void OnEnable()
    {
        ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitial;
        ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;       
    }

    private void didFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        Show("didFailToLoadInterstitial" + error);
         LoadStartApp();
    }

    private void didCacheInterstitial(ChartboostSDK.CBLocation location)
    {
        Show("didCacheInterstitial");
        isLoadedChartboost = true ;
    }
    void Show(string msg)
    {
        if (text != null)
            text.text = msg;
    }


    void Start()
    {
        startappDelegates = new startappCallBacks();
        LoadsAds_INI();     
        if(!firstAdScheduled)
        {
            firstAdScheduled = true;
            LoadChartBoost();
            StartCoroutine(WaitToShowChartBoost());
        }          
    }
    /// <summary>
    /// Waits 5 seconds, then checks the Chartboost flag up to five times, 4 seconds apart, at 5, 9,
    /// 13, 17 and 21 seconds. If none sees it set, ShowAd still runs at 25 seconds. Even with
    /// Chartboost ready, ShowAd prefers a loaded Facebook or Airpush ad.
    /// </summary>
    IEnumerator WaitToShowChartBoost()
    {
        yield return new WaitForSeconds(5.0f);
        bool isShowTrigger = false;
        for(int c=0;c<5;c++)
        {
            if(isLoadedChartboost)
            {
                isShowTrigger = true;
                ShowAd();
                break;
            }
            yield return new WaitForSeconds(4.0f);
        }        
        if(!isShowTrigger)
        {
            ShowAd();
        }
    }
    /// <summary>
    /// LoadsAds_INI
    /// </summary>
    public void LoadsAds_INI()
    {
        // Exceptions from StartApp initialisation are caught here, so Start still goes on to cache
        // Chartboost and schedule the first ad.
        try
        {
            StartAppWrapper.init();
           
        }
        catch (Exception e)
        {

        }

    }

    /// <summary>
    /// Entry point for Monotization's LoadAd messages; only Facebook is requested directly, and the
    /// other networks are reached through its failure callback.
    /// </summary>
    public void LoadAd(PlacementTypes type)
    {
        print(type.ToString());
        try
        {
            LoadFaceBook(type);
        }
        catch (Exception e)
        {
            text.text = e.ToString();
        }

    }

    public void LoadChartBoost()
    {
        
        Debug.Log("chartboost loaded");
        Show("load chartboost");
        // The result arrives later through didCacheInterstitial or didFailToLoadInterstitial.
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
    }
    public void ShowChartBoost()
    {
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        // Cleared after showing, as for the other networks, so a later failed cache falls to StartApp.
        isLoadedChartboost = false;
    }
    /// <summary>
    /// ShowAd
    /// </summary>
    public void ShowAd()
    {
        // The order sets priority: Facebook, then Airpush, then Chartboost; with no flag set,
        // StartApp is shown with no load check.
        if (isLoadedFaceBook)
        {
            ShowFaceBook();
        }       
        else if(isLoadedAirpush)
        {
            showAirpush();
        }
        else if(isLoadedChartboost)
        {           
                ShowChartBoost();           
        }
        else
        {         
            ShowStartApp();
        }

    }
    /// <summary>
    /// LoadStartApp
    /// </summary>
    public void LoadStartApp()
    {
        StartAppWrapper.loadAd(startappDelegates);
    }
    /// <summary>
    /// ShowStartApp
    /// </summary>
    public void ShowStartApp()
    {
        StartAppWrapper.showAd();
    }
   
    /// <summary>
    /// Airpush
    /// </summary>
    string airpushKey = "YOUR_AIRPUSH_API_KEY";
    string airpushID = "YOUR_AIRPUSH_APP_ID";
    /// <summary>
    /// Sets isLoadedAirpush as soon as the smart wall is requested, not from a callback.
    /// </summary>
    public void LoadAirpush()
    {
        // The helper is created once and reused; later calls only reapply the config and request
        // again.
        if (m_AirScript == null)
        {
            m_AirScript = new AirPushAdHelper();
        }

        m_AirScript.SetConfig(airpushID, airpushKey, "0", true, true);
      
        //for Smart wall
        Show("Load Airpush Function Called");
        m_AirScript.SmartWallAd();
        isLoadedAirpush = true;
    }
   
    public void showAirpush()
    {
        Show("Show Airpush Function Called");
        // Clearing the flag makes ShowAd fall through to the next network until Airpush is loaded
        // again.
        m_AirScript.ShowCachedAd();
        isLoadedAirpush = false ;

    }


    /// <summary>
    /// FaceBook
    /// </summary>
    string faceBookPlc_start = "YOUR_FACEBOOK_PLACEMENT_ID";
    string FacebookPlc_End = "YOUR_FACEBOOK_PLACEMENT_ID";
    string FaceBookPlc_Mid = "YOUR_FACEBOOK_PLACEMENT_ID";
    /// <summary>
    /// A value other than the three named placements keeps the start ID. Example: mid selects
    /// FaceBookPlc_Mid. Any earlier interstitial is disposed first, so only one Facebook instance
    /// is held at a time.
    /// </summary>
    public void LoadFaceBook(PlacementTypes plc)
    {
        Show("LoadFaceBook called");
        // placement ID string
        string id = faceBookPlc_start;
        if (plc == PlacementTypes.start)
        {
            id = faceBookPlc_start;
        }
        if (plc == PlacementTypes.end)
        {
            id = FacebookPlc_End;
        }
        if (plc == PlacementTypes.mid)
        {
            id = FaceBookPlc_Mid;
        }
        if (FaceBookInter != null)
        {
            FaceBookInter.Dispose();
        }
         // Create the interstitial unit with a placement ID (generate your own on the Facebook app settings).
        // Use different ID for each ad placement in your app.
        FaceBookInter = new InterstitialAd(id);

        // Interstitial can be shown only after it has been loaded.
        FaceBookInter.Register(gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        FaceBookInter.InterstitialAdDidLoad = (delegate () {
            Debug.Log("Interstitial ad loaded.");
            Show("Facenook Interstitial ad loaded.");
            isLoadedFaceBook = true;

        });
        // Failure moves the chain on to Chartboost, whose own failure then moves to StartApp.
        FaceBookInter.InterstitialAdDidFailWithError = delegate (string error) {
            Debug.Log("Interstitial ad failed to load with error: " + error);
            Show("Interstitial ad failed to load with error:" + error);
            LoadChartBoost();
        };
        FaceBookInter.InterstitialAdWillLogImpression = delegate () {
            Debug.Log("Interstitial ad logged impression.");
            Show("Interstitial ad logged impression");
        };
        FaceBookInter.InterstitialAdDidClick = delegate () {
            Debug.Log("Interstitial ad clicked.");
            Show("Interstitial ad clicked");
        };

        // Initiate the request to load the ad.
        FaceBookInter.LoadAd();

    }
    public void ShowFaceBook()
    {
        Show("ShowFaceBook called");
        // The flag is set only by InterstitialAdDidLoad, so Show is called only on an ad that has
        // loaded; clearing it sends the next ShowAd to another network until Facebook is loaded
        // again.
        if (isLoadedFaceBook)
        {
            FaceBookInter.Show();
            isLoadedFaceBook = false;
            Show("Interstitial ad SHOW");
        }
        else
        {
            Show("Ad not loaded. Click load to request an ad.");

        }

    }





    //**********************************************
    //***************CALL BACKS
    //**********************************************
    public void onError(string s)
    {
        Debug.Log("Publisher Call back called:" + s);
        Show("onError ");
    }
    public void onAdLoading(string s)
    {
        Debug.Log("Publisher Call back called:" + s);
        Show("onAdLoading ");
    }
    /// <summary>
    /// onAdLoaded and onAdCached mark Airpush as ready for ShowAd; the other callbacks only log and
    /// display their name.
    /// </summary>
    public void onAdLoaded(string s)
    {
        Debug.Log("Publisher Call back called:" + s);
        Show("onAdLoaded ");
        isLoadedAirpush = true;
    }
    public void onAdExpanded(string s)
    {
        Debug.Log("Publisher Call back called:" + s);
        Show("onAdExpanded ");
    }
    public void onAdClicked(string s)
    {
        Debug.Log("Publisher Call back called:" + s);
        Show("onAdClicked ");
    }
    public void onAdClosed(string s)
    {
        Debug.Log("Publisher Call back called:" + s);
        Show("onAdClosed ");
    }
    public void onAdCached(string s)
    {
        Debug.Log("Publisher Call back called:" + s);
        Show("onAdCached ");
        isLoadedAirpush = true;// this is not the best way.
    }


}
