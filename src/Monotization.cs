/*
 * Forwards ad requests by name with SendMessage to the LoadsAds methods on the object named Main
 * Camera. Every method looks that object up on each call; if no active object has that name, Find
 * returns null and the call throws a NullReferenceException. Button keys pick one network to load
 * or show directly.
 */
using UnityEngine;

/// <summary>
/// Picks which of three Facebook placement IDs LoadFaceBook requests.
/// </summary>
public enum PlacementTypes
{
    start,
    mid,
    end
}

public class Monotization : MonoBehaviour {

    /// <summary>
    /// Always requests the mid placement; the static LoadAds takes any placement.
    /// </summary>
    public void _LoadAds()
    {
        GameObject.Find("Main Camera").SendMessage("LoadAd", PlacementTypes.mid);
    }
    public void _ShowAds()
    {
        GameObject.Find("Main Camera").SendMessage("ShowAd");
    }


    public static void LoadAds(PlacementTypes type)
    {
        GameObject.Find("Main Camera").SendMessage("LoadAd", type);
    }
    public static void ShowAds()
    {
        GameObject.Find("Main Camera").SendMessage("ShowAd");
    }

    /// <summary>
    /// btns
    /// </summary>
    public void LoadAdButtons(string buttonKey)
    {
        // Unlisted keys are ignored. loadFb always uses the start placement and bypasses LoadAd's
        // exception handling.
        switch (buttonKey)
        {
            case "loadFb":              
                GameObject.Find("Main Camera").SendMessage("LoadFaceBook",PlacementTypes.start);
                break;
            case "loadAir":
                GameObject.Find("Main Camera").SendMessage("LoadAirpush");
                break;
            case "loadChart":
                GameObject.Find("Main Camera").SendMessage("LoadChartBoost");

                break;
            case "loadStart":
                GameObject.Find("Main Camera").SendMessage("LoadStartApp");

                break;
        }
    }
    public void ShowAdButton(string buttonKey)
    {
        switch (buttonKey)
        {
            case "showFb":              
                GameObject.Find("Main Camera").SendMessage("ShowFaceBook");
                break;
            case "showAir":
                GameObject.Find("Main Camera").SendMessage("showAirpush");
                break;
            case "showChart":
                GameObject.Find("Main Camera").SendMessage("ShowChartBoost");

                break;
            case "showStart":
                GameObject.Find("Main Camera").SendMessage("ShowStartApp");

                break;
        }
    }


}
