/*
 * Runs the main menu: Start asks Monotization to load an ad for the start placement, and
 * ButtonClick, wired to the menu buttons, uses the selected button's name to show an ad before
 * loading the play scene, quit, mute audio or open a web page.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class MainMenuScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Monotization.LoadAds(PlacementTypes.start);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ButtonClick()
    {
        switch(EventSystem.current.currentSelectedGameObject.name)
        {
            case "btnPlay":
                Monotization.ShowAds();
                Application.LoadLevel("Play Game");
                break;
            case "btnExit":
                Application.Quit();
                break;
            case "btnMoreApps":
                break;
            case "btnMusic":
                // The global listener volume silences every scene's audio until something sets it
                // back.
                AudioListener.volume = 0;
                break;
            case "btnRate":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.talkingturtle.turtlefriend.talk");
                break;
            case "btnPrivacyPolicy":
                Application.OpenURL("http://appdeveloper.example/privacy-policy.html");
                break;

        }
    }
}
