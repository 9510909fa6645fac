using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class ImageFade : MonoBehaviour {

    public Image img;
private Animation anim;
	// Use this for initialization
    public void OnButtonClick()
    {
        anim.Play();
    }
	void Start () {
         anim = img.GetComponent<Animation>();
	}

	/// <summary>
	/// Alpha steps by frame time, so each direction lasts about 1 s, roughly 60 frames at 60 fps.
	/// The last alpha set is the final value inside 0 to 1, not exactly the end value.
	/// </summary>
	IEnumerator FadeImage (bool fadeAway) 
	{
		// fade from opaque to transparent
		if (fadeAway)
		{
			// loop over 1 second
			for (float i = 1; i >= 0; i -= Time.smoothDeltaTime)
			{
				// set color with i as alpha
				img.color = new Color(1, 1, 1, i);
				yield return null;
			}
		}
		// fade from transparent to opaque
		else
		{
			// loop over 1 second
			for (float i = 0; i <= 1; i += Time.deltaTime)
			{
				// set color with i as alpha
				img.color = new Color(0, 0, 0, i);
				yield return null;
			}
		}
	}
}
