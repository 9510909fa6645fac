using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour
{
   
    // Use this for initialization
    void Start()
    {
        // Preloads an ad so a back press can use it.
        StartApp.StartAppWrapper.loadAd();
    }

    // Update is called once per frame
    void Update()
    {
        // check if the back button is pressed
        if (Input.GetKeyUp(KeyCode.Escape))
        {
                // Quits only when the SDK returns false. On true, the back press stays with the
                // SDK.
                if (!StartApp.StartAppWrapper.onBackPressed(this.gameObject.name))
                exit();


        }
    }

    private void exit()
    {
        Application.Quit();
    }

}
