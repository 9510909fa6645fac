using UnityEngine;
using UnityEngine.Audio;
using System.Collections;

public class recWithFreq : MonoBehaviour
{
    public AudioMixer audioMixer;
	 /// <summary>
	 /// 512 spectrum bins; GetSpectrumData needs a power of two between 64 and 8192.
	 /// </summary>
	 public static float[] _samples=new float[512];
     public static float[] _freqBands=new float[8];

    /// <summary>
    /// Static flags are shared by every instance and survive scene reloads.
    /// </summary>
    private static bool recordOnce = true;
    public GameObject recordBtn;
    private static bool playing = false;
    private float avgFreq;
    public static float frequency;
    private AudioSource audio; //Store the audio source in an AudioSource 
    private static AudioSource audioRec;

    private static int records=0;
    public float freq()
    {
        return frequency;
    }

    void Start(){
        recordBtn.SetActive(false);
        audio = GetComponent<AudioSource>(); //If you prefer you could do GetComponent()var=(type); - but this is easier :)
        audioRec = GetComponent<AudioSource>();
        // Looping 100 s mic clip at 44100 Hz, played back so the spectrum can be read live.
        audio.clip = Microphone.Start(null, true, 100, 44100); //Start recording, with the maximum time of 100 seconds, 44khz (near CD quailty)
        audio.loop = true;
        // Busy-waits until the mic delivers samples so playback starts with data; this blocks the
        // main thread until then.
        while (Microphone.GetPosition(null) <= 0) { }
        audio.Play();
    }
	
	
	
	void Update() {
        Debug.Log(frequency);
        if (!playing)
        {
            GetSpectrumAudioSource();//Get a sample of the audio at the current time and then store that data to the audio.Output  array 
            MakeFreqBand();
        }


        // 2.5 is the loudness trigger on the averaged band value; recordOnce and playing keep one
        // recording from overlapping another.
        if (frequency > 2.5 && recordOnce && !playing)
        {
            recordBtn.SetActive(true);
            StartCoroutine(StartRec());
            SetVolume(10);
        }
    }

    public void SetVolume(float val)
    {
        audioMixer.SetFloat("microVolume", val);
    }
    IEnumerator StartRec()
    {
        // Replaces the live clip on the same AudioSource as audio, since both fields get the same
        // component.
        audioRec.clip = Microphone.Start(null, true, 5, 44100);
        Debug.Log("Recording Started");
        records=1;
        recordOnce = !recordOnce;
        yield return new WaitForSeconds(5f);
        Debug.Log("recording is complete now playing ");

        recordBtn.SetActive(false);

        StartCoroutine(PlayRec());

    }
     public IEnumerator PlayRec()
    {
        playing = !playing;
        // 1.6 pitch gives the higher pet voice and plays faster, so 5 s of audio lasts about 3.1
        // s, close to the 3 s wait.
        audioRec.pitch = 1.6f;
        audioRec.Play();
        Debug.Log("playing");
        CatAnimScript.PlaySpeaking();
        yield return new WaitForSeconds(3f);
        Debug.Log("playing is complete now realtime is starting ");
        // Puts "microVolume" back at -79 dB after recording had raised it to 10.
        SetVolume(-79);
        CatAnimScript.PlayIdle();
        recordOnce = !recordOnce;
        playing = !playing;
        records = 0;
        // Resets the level so the next Update does not retrigger before a new spectrum is read.
        frequency = 0;
        yield return new WaitForSeconds(2f);


    }
    void GetSpectrumAudioSource()
    {
        audio.GetSpectrumData(_samples, 0, FFTWindow.Blackman);//Get a sample of the audio at the current time and then store that data to the audio.Output  array 
    }

    void MakeFreqBand()
    {
        int count = 0;
        for (int i = 0; i < 8; i++)
        {
            avgFreq = 0f;
            frequency = 0f;
            float average = 0;
            // Band i takes the next 2^(i+1) samples (2, 4, ... 128), but band 7 is forced to 2,
            // giving 256 in all, within the 512 samples.
            int sampleCount = (int)Mathf.Pow(2, i) * 2;

            if (i == 7)
                sampleCount = 2;
            for (int j = 0; j < sampleCount; j++)
            {

                average += _samples[count] * (count + 1);
                count += 1;

            }

            // count runs across all bands, so each band is divided by the total so far, not by its
            // own sample count.
            average /= count;
            _freqBands[i] = average * 10f;
        }

        for (int x = 0; x < 8; x++)
        {
            avgFreq += _freqBands[x];
        }
        // Mean of the 8 bands, compared against the threshold in Update.
        frequency = avgFreq / 8f;


    }
}
