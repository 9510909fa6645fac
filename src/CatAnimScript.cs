/*
 * Drives a pet cat's reactions to UI buttons. Every press first goes through the ad counter. Then
 * the pressed button's name picks Animator states and sounds. For room buttons it also starts a
 * fade, followed by a delayed coroutine that swaps the background sprite, moves the cat and shows
 * or hides the main panel. Start must run before any press, because it fetches the fade Animation,
 * the cat's own Animation and Animator, and six audio sources. The inToilet flag is shared between
 * coroutines and lets a later room change stop the toilet visit from moving the cat back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class CatAnimScript : MonoBehaviour {

    private Animation anim;
    private Animation catListeningAnim;
    /// <summary>
    /// Static so PlaySpeaking and PlayIdle can reach it without an instance; it holds the Animator
    /// of whichever instance ran Start last, and is null before any has.
    /// </summary>
    private static Animator animator;
    private AudioSource ouchSound, dizzySound, snoringSound, toilet_sound, rolling_sound, flipping_sound;
    public Sprite[] spriteArray;
    public ParticleSystem particleSystem;
    public SpriteRenderer mainBackground;
    public GameObject mainPanel;
    private bool inToilet;
    private int counter;
    private bool isLoaded;
    // Use this for initialization
    void Start () {
       // Each lookup uses an exact scene object name; if Find returns null, GetComponent throws
       // and the remaining fields are left unset.
       anim = GameObject.Find("imgFadeInFadeOut").GetComponent<Animation>();
       catListeningAnim = GetComponent<Animation>();
       animator = GetComponent<Animator>();
       ouchSound = GameObject.Find("ouch_sound").GetComponent<AudioSource>();
       dizzySound = GameObject.Find("dizzy_sound").GetComponent<AudioSource>();
       snoringSound = GameObject.Find("snoring_sound").GetComponent<AudioSource>();
       toilet_sound = GameObject.Find("toilet_sound").GetComponent<AudioSource>();
       rolling_sound = GameObject.Find("rolling_sound").GetComponent<AudioSource>();
       flipping_sound = GameObject.Find("flipping_sound").GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {

    }
    public void GetCharacterAnimation(GameObject character)
    {
        // Replaces the fade Animation fetched in Start, so later anim.Play calls in
        // PlayCatAnimation and the room coroutine play this character's Animation instead.
        anim = character.GetComponent<Animation>();
        foreach (AnimationState state in anim)
        { // loop the states in animation
        }

    }
    /// <summary>
    /// With counter starting at 0, the first call both loads and shows an ad, since 0 is even and a
    /// multiple of 5. The next load waits for the next even count. Shows follow every fifth call
    /// (sixth press, eleventh press and so on), and each show clears isLoaded so a fresh load can
    /// be requested.
    /// </summary>
    void showMyAd()
    {
        if (counter % 2 == 0 && !isLoaded)
        {
            Monotization.LoadAds(PlacementTypes.mid);
            isLoaded = true;
        }
        if (counter % 5 == 0)
        {
            Monotization.ShowAds();
            isLoaded = false;
        }
        counter++;

    }
    public void PlayCatAnimation()
    {
        showMyAd();
        // btnLand turns the Animator off; the next press, or the cat talking, turns it back on.
        animator.enabled = true;
        // The name of the UI object that received the click picks the action; a name with no case
        // only counts toward ads and re-enables the Animator.
        switch (EventSystem.current.currentSelectedGameObject.name)
        {
            case "btnRoll":
                snoringSound.Stop();
                // Layer -1 with normalized time 0 restarts the state from its beginning even if it
                // is already playing; the sound and reposition come 0.9 s later.
                animator.Play("Rolling Cat", -1, 0.0f);
                StartCoroutine(ActAfterDelay("playRollOff",0.9f));
                break;
            case "btnSleep":
                animator.Play("Sleep Cat");
                snoringSound.Play();
                break;

            case "btnHitCat":
                // The int overload excludes the upper bound, so this yields 0 or 1, giving each
                // reaction roughly half the presses.
                int randomNumber = UnityEngine.Random.Range(0, 2);
                if (randomNumber == 0)
                {
                    ouchSound.Play();
                    animator.Play("DAMAGED00", -1, 0.0f);
                }
                else
                {
                    particleSystem.Play();
                    dizzySound.Play();
                    animator.Play("DAMAGED01");
                    StartCoroutine("ParticleStopTime");
                }

                break;
            case "btnRollOnFoot":
                snoringSound.Stop();
                animator.Play("WAIT04");
                StartCoroutine(ActAfterDelay("playRollOff", 0.9f));
                break;
            case "btnLand":
                animator.enabled = false;
                catListeningAnim.Play();
                snoringSound.Stop();
                break;
            case "btnFlipMe":
                snoringSound.Stop();
                animator.Play("Flip Me");
                StartCoroutine(ActAfterDelay("playFlipping", 2.0f));
                break;
            case "btnSprintSlide":
                snoringSound.Stop();
                animator.Play("Sprint Slide");
                break;
            case "btnLibrary":
                anim.Play();
                StartCoroutine(ActAfterDelay("goToLibrary", 1.1f));
                break;
            case "btnToilet":
                anim.Play();
                animator.Play("Idle Cat");
                snoringSound.Stop();
                StartCoroutine(ActAfterDelay("goToToilet", 1.1f));
                break;
            case "btnPlaying":
                snoringSound.Stop();
                anim.Play();
                StartCoroutine(ActAfterDelay("goToPlaying", 1.1f));
                break;
            case "btnGym":
                snoringSound.Stop();
                anim.Play();
                StartCoroutine(ActAfterDelay("goToGym", 1.1f));
                break;
            case "btnHome":
                snoringSound.Stop();
                mainPanel.SetActive(false);
                anim.Play();
                StartCoroutine(ActAfterDelay("goToHome", 1.1f));
                break;

        }
        
    }
     
     /// <summary>
     /// Waits waitTime, then acts on methodType. An unmatched string only waits.
     /// </summary>
     System.Collections.IEnumerator ActAfterDelay(string methodType, float waitTime)
     {
         yield return new WaitForSeconds(waitTime);
         // Room names act only after the 1.1 s fade has had time to run; each room sets its own
         // background from spriteArray, so the array needs at least four sprites.
         if (methodType.Equals("goToHome"))
         {
             Application.LoadLevel("Main Menu");
         }
         else if (methodType.Equals("goToToilet"))
         {
             inToilet = true;
             toilet_sound.Play();
             mainBackground.sprite = spriteArray[2];
             transform.position = new Vector3(3896.5F, 1764F, -2513F);
             transform.eulerAngles = new Vector3(0.38F, 361F, 0.015F);
             mainPanel.SetActive(false);

             // If the library, playing or gym branch runs during these 6 seconds, it clears
             // inToilet and the cat is not moved back here.
             yield return new WaitForSeconds(6.0f);

             if (inToilet)
             {
                 // The fade gets one second to cover the screen before the panel returns and the
                 // cat is moved.
                 anim.Play();
                 yield return new WaitForSeconds(1.0f);
                 mainPanel.SetActive(true);
                 transform.position = new Vector3(3899.5F, 1763F, -2513F);
                 transform.eulerAngles = new Vector3(-0.37F, 170F, 0.06F);
                 inToilet = false;
             }
             
         }
         else if (methodType.Equals("goToLibrary"))
         {
           inToilet = false;
           toilet_sound.Stop();

           mainPanel.SetActive(true);
           mainBackground.sprite = spriteArray[1];
           transform.position = new Vector3(3899F, 1762F, -2513F);
           transform.eulerAngles = new Vector3(-0.37F, 170F, 0.06F);
           
              
         }
         else if (methodType.Equals("goToPlaying"))
         {
             inToilet = false;
             toilet_sound.Stop();
             mainPanel.SetActive(true);
             transform.position = new Vector3(3897.7F, 1764F, -2513F);
             transform.eulerAngles = new Vector3(-0.37F, 170F, 0.06F);
             mainBackground.sprite = spriteArray[0];
         }
         else if (methodType.Equals("goToGym"))
         {
             inToilet = false;
             toilet_sound.Stop();
             mainPanel.SetActive(true);
             transform.eulerAngles = new Vector3(-0.37F, 170F, 0.06F);
             mainBackground.sprite = spriteArray[3];
         }
         else if (methodType.Equals("playRollOff"))
         {
             transform.position = new Vector3(3897.7F, 1764F, -2513F);
             rolling_sound.Play();
         }
         else if (methodType.Equals("playFlipping"))
         {
             flipping_sound.Play();
         }

     }
    System.Collections.IEnumerator ParticleStopTime()
    {
        yield return new WaitForSeconds(2.5f);
        particleSystem.Stop();
    }
    public static void PlaySpeaking()
    {
        // Re-enables the Animator in case btnLand switched it off, so the talk state can play.
        animator.enabled = true;
        animator.Play("Talk Turtle");
    }
    public static void PlayIdle()
    {
        animator.Play("Idle Cat");
       
    }
}
