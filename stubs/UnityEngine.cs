// Stand-in for the Unity engine (UnityEngine), which can't be had here: only the members that src/
// calls, plus the few marked "stand-in only" through which the example plays the Unity player's part.
// Nothing is drawn or heard: what the player would show or sound prints one line on standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: the player's loop. Runs frames of 1/60 s (pending Starts, then Updates, then
    /// coroutines, then a requested level load), builds the scenes registered by name and keeps every
    /// printed line for tests.
    /// </summary>
    public static class Player
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<string> output = new List<string>();
        public static bool quit;
        internal static int frameCount;
        internal static string levelToLoad;
        static readonly List<(IEnumerator routine, float resumeAt)> coroutines = new List<(IEnumerator, float)>();

        /// <summary>
        /// Runs the game clock that long. input, such as a click, is handled in the first frame after
        /// its Starts, as the player handles input.
        /// </summary>
        public static void Run(float seconds, Action input = null)
        {
            for (int frames = (int)Math.Round(seconds * 60); frames > 0 && !quit; frames--)
            {
                frameCount++;
                Microphone.Record();
                List<MonoBehaviour> behaviours = GameObject.all.Where(go => go.activeSelf)
                    .SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
                foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                input?.Invoke();
                input = null;
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    Call(behaviour, "Update");
                }
                foreach (var coroutine in coroutines.ToList())
                {
                    if (Time.time >= coroutine.resumeAt && coroutines.Remove(coroutine))
                    {
                        Step(coroutine.routine);
                    }
                }
                Input.keyUp = null;
                if (levelToLoad != null)
                {
                    // Every object and its coroutines go; the scripts' statics stay.
                    GameObject.all.Clear();
                    coroutines.Clear();
                    Application.loadedLevelName = levelToLoad;
                    levelToLoad = null;
                    scenes[Application.loadedLevelName]();
                }
            }
        }

        /// <summary>
        /// Makes Input.GetKeyUp(key) true in the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.keyUp = key;
        }

        internal static void Print(string line)
        {
            Console.WriteLine(line);
            output.Add(line);
        }

        /// <summary>
        /// Calls a method of any access with no parameter by name, as the player calls Start and Update.
        /// </summary>
        internal static object Call(object target, string methodName)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            return method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // yield null waits for the next frame.
                float wait = routine.Current is WaitForSeconds delay ? delay.seconds : Time.deltaTime / 2;
                coroutines.Add((routine, Time.time + wait));
            }
        }
    }

    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string name;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public static GameObject Find(string name)
        {
            return all.Find(go => go.activeSelf && go.name == name);
        }

        /// <summary>
        /// Adds the component and calls its Awake and OnEnable at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Player.Call(component, "Awake");
            Player.Call(component, "OnEnable");
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Player.Print(name + " active " + value);
        }

        /// <summary>
        /// Calls every method of that name, of any access, with no parameter or one, on each component.
        /// A receiver's exception is logged, not thrown, and a message with no receiver logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component component in components.ToList())
            {
                foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    int parameters = method.GetParameters().Length;
                    if (method.Name == methodName && parameters <= 1)
                    {
                        received = true;
                        try
                        {
                            method.Invoke(component, parameters == 0 ? null : new[] { value });
                        }
                        catch (TargetInvocationException e)
                        {
                            Debug.Log(e.InnerException);
                        }
                    }
                }
            }
            if (!received)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// A destroyed object that a script still holds shows nothing.
        /// </summary>
        internal void Print(string state)
        {
            if (GameObject.all.Contains(gameObject))
            {
                Player.Print(gameObject.name + " " + GetType().Name + " " + state);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Runs the routine to its first yield at once; the player resumes it after a frame or the
        /// time of a WaitForSeconds.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Player.Step(routine);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Player.Call(this, methodName));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        Vector3 currentPosition, currentAngles;

        public Vector3 position
        {
            get { return currentPosition; }
            set { currentPosition = value; Print("position " + value); }
        }

        public Vector3 eulerAngles
        {
            get { return currentAngles; }
            set { currentAngles = value; Print("rotation " + value); }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x}, {y}, {z})");
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    /// <summary>
    /// The clips are missing art, so an Animation holds no states.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        public void Play()
        {
            Print("play");
        }

        public IEnumerator GetEnumerator()
        {
            return Enumerable.Empty<AnimationState>().GetEnumerator();
        }
    }

    public class AnimationState
    {
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// A disabled Animator plays nothing.
        /// </summary>
        public void Play(string stateName)
        {
            if (enabled)
            {
                Print("play " + stateName);
            }
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Play(stateName);
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            Print("play");
        }

        public void Stop()
        {
            Print("stop");
        }
    }

    public class Sprite
    {
        public string name;
    }

    public class SpriteRenderer : Component
    {
        Sprite currentSprite;

        public Sprite sprite
        {
            get { return currentSprite; }
            set { currentSprite = value; Print("sprite " + value.name); }
        }
    }

    public class AudioClip
    {
        internal float[] data;
        internal int frequency;
        internal int samples => data.Length;
    }

    public enum FFTWindow
    {
        Blackman
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        bool playing;
        float playedAt;

        public void Play()
        {
            playing = true;
            playedAt = Time.time;
            Print("play" + (pitch != 1 ? " at pitch " + pitch : ""));
        }

        public void Stop()
        {
            if (playing)
            {
                playing = false;
                Print("stop");
            }
        }

        /// <summary>
        /// Magnitude spectrum of the 2 x samples.Length clip samples before the play position, under a
        /// Blackman window and scaled so that a sine of amplitude A centred on a bin reads A there.
        /// </summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            if (!playing || clip == null)
            {
                Array.Clear(samples);
                return;
            }
            int n = samples.Length * 2;
            double[] windowed = new double[n], cos = new double[n], sin = new double[n];
            double weight = 0;
            int end = (int)((Time.time - playedAt) * clip.frequency * pitch);
            for (int k = 0; k < n; k++)
            {
                double w = 0.42 - 0.5 * Math.Cos(2 * Math.PI * k / (n - 1)) + 0.08 * Math.Cos(4 * Math.PI * k / (n - 1));
                int i = end - n + k;
                if (loop)
                {
                    i = (i % clip.samples + clip.samples) % clip.samples;
                }
                windowed[k] = i >= 0 && i < clip.samples ? clip.data[i] * w : 0;
                weight += w;
                cos[k] = Math.Cos(2 * Math.PI * k / n);
                sin[k] = Math.Sin(2 * Math.PI * k / n);
            }
            for (int m = 0; m < samples.Length; m++)
            {
                double re = 0, im = 0;
                for (int k = 0; k < n; k++)
                {
                    re += windowed[k] * cos[k * m % n];
                    im += windowed[k] * sin[k * m % n];
                }
                samples[m] = (float)(2 * Math.Sqrt(re * re + im * im) / weight);
            }
        }
    }

    /// <summary>
    /// Stands in for the device: it records what the host feeds (silence until fed) into the clip that
    /// Start returns, one block ahead from the start, as game time passes.
    /// </summary>
    public static class Microphone
    {
        const int Block = 1024;
        static AudioClip clip;
        static bool looping;
        static double startedAt;
        static int written;
        static float[] input = new float[0];
        static int inputFrequency;
        static double inputAt;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            clip = new AudioClip { data = new float[lengthSec * frequency], frequency = frequency };
            looping = loop;
            startedAt = Time.time - (double)Block / frequency;
            written = 0;
            Record();
            return clip;
        }

        public static int GetPosition(string deviceName)
        {
            return clip == null ? 0 : written % clip.samples;
        }

        /// <summary>
        /// Stand-in only: the sound at the microphone from now on, as samples at the given rate.
        /// </summary>
        public static void Feed(float[] samples, int frequency)
        {
            input = samples;
            inputFrequency = frequency;
            inputAt = Time.time;
        }

        internal static void Record()
        {
            if (clip == null)
            {
                return;
            }
            int target = (int)((Time.time - startedAt) * clip.frequency);
            for (; written < target && (looping || written < clip.samples); written++)
            {
                int i = (int)Math.Floor((startedAt + (double)written / clip.frequency - inputAt) * inputFrequency);
                clip.data[written % clip.samples] = i >= 0 && i < input.Length ? input[i] : 0;
            }
        }
    }

    public static class AudioListener
    {
        static float currentVolume = 1;

        public static float volume
        {
            get { return currentVolume; }
            set { currentVolume = value; Player.Print("AudioListener volume " + value); }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float time => Player.frameCount / 60f;
        public static float deltaTime => 1 / 60f;
        public static float smoothDeltaTime => 1 / 60f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string loadedLevelName;

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Player.Print("Application LoadLevel " + name);
            Player.levelToLoad = name;
        }

        public static void Quit()
        {
            Player.Print("Application Quit");
            Player.quit = true;
        }

        public static void OpenURL(string url)
        {
            Player.Print("Application OpenURL " + url);
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static KeyCode? keyUp;

        public static bool GetKeyUp(KeyCode key)
        {
            return keyUp == key;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// max is exclusive.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color;
    }

    public class Text : Behaviour
    {
        string currentText;

        public string text
        {
            get { return currentText; }
            set { currentText = value; Print(value); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        void OnEnable()
        {
            current = this;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer
    {
        public bool SetFloat(string name, float value)
        {
            Player.Print("AudioMixer " + name + " " + value);
            return true;
        }
    }
}
