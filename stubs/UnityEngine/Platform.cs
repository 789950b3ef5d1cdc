// Stand-in for UnityEngine's Time, Input, Screen, Application, SystemInfo, Debug and their enums (the Unity engine is not here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        internal static double unscaledTimeD;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        public static float time
        {
            get { return (float)timeD; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledTimeD; }
        }

        // Simulated: the sum of the frame steps, so runs are repeatable.
        public static float realtimeSinceStartup
        {
            get { return (float)unscaledTimeD; }
        }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            timeD += deltaTime;
            unscaledTimeD += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            timeD = 0;
            unscaledTimeD = 0;
            deltaTime = 0;
            unscaledDeltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        static Vector3 mouse;
        static bool held, pendingDown, pendingUp, down, up;
        static readonly HashSet<KeyCode> pendingKeyUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keyUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static DeviceOrientation deviceOrientation
        {
            get { return Screen.deviceOrientation; }
        }

        /// <summary>
        /// Only button 0 is simulated, so buttons 1 and 2 always give false here, unlike Unity,
        /// which also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keyUp.Contains(key);
        }

        // Sets the pointer; a change of the button gives Down/Up during the next Step.
        public static void SimulateMouse(Vector3 position, bool pressed)
        {
            mouse = position;
            if (pressed != held)
            {
                held = pressed;
                if (pressed)
                {
                    pendingDown = true;
                }
                else
                {
                    pendingUp = true;
                }
            }
        }

        public static void SimulateKeyUp(KeyCode key)
        {
            pendingKeyUp.Add(key);
        }

        internal static void BeginFrame()
        {
            down = pendingDown;
            up = pendingUp;
            pendingDown = pendingUp = false;
            keyUp.UnionWith(pendingKeyUp);
            pendingKeyUp.Clear();
        }

        internal static void EndFrame()
        {
            down = up = false;
            keyUp.Clear();
        }

        internal static void Reset()
        {
            mouse = Vector3.zero;
            held = pendingDown = pendingUp = down = up = false;
            pendingKeyUp.Clear();
            keyUp.Clear();
        }
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public enum DeviceOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        FaceUp = 5,
        FaceDown = 6
    }

    // The screen follows the device when orientation is AutoRotation and the device's
    // orientation is allowed; a fixed orientation otherwise. Landscape is the wide one.
    public static class Screen
    {
        static int shortSide, longSide;
        static DeviceOrientation device;
        static ScreenOrientation requested, actual;
        static bool toPortrait, toPortraitUpsideDown, toLandscapeLeft, toLandscapeRight;

        static Screen()
        {
            Reset();
        }

        internal static void Reset()
        {
            shortSide = 720;
            longSide = 1280;
            device = DeviceOrientation.Portrait;
            requested = ScreenOrientation.AutoRotation;
            actual = ScreenOrientation.Portrait;
            toPortrait = toPortraitUpsideDown = toLandscapeLeft = toLandscapeRight = true;
            dpi = 320f;
        }

        /// <summary>
        /// A fixed 320 set by Reset in this stub, unlike Unity, which reports the device's DPI, or
        /// 0 when it is unknown.
        /// </summary>
        public static float dpi { get; private set; }

        public static int width
        {
            get { return IsLandscape(actual) ? longSide : shortSide; }
        }

        public static int height
        {
            get { return IsLandscape(actual) ? shortSide : longSide; }
        }

        internal static DeviceOrientation deviceOrientation
        {
            get { return device; }
        }

        public static ScreenOrientation orientation
        {
            get { return actual; }
            set
            {
                requested = value;
                Evaluate();
            }
        }

        public static bool autorotateToPortrait
        {
            get { return toPortrait; }
            set { toPortrait = value; Evaluate(); }
        }

        public static bool autorotateToPortraitUpsideDown
        {
            get { return toPortraitUpsideDown; }
            set { toPortraitUpsideDown = value; Evaluate(); }
        }

        public static bool autorotateToLandscapeLeft
        {
            get { return toLandscapeLeft; }
            set { toLandscapeLeft = value; Evaluate(); }
        }

        public static bool autorotateToLandscapeRight
        {
            get { return toLandscapeRight; }
            set { toLandscapeRight = value; Evaluate(); }
        }

        static bool IsLandscape(ScreenOrientation o)
        {
            return o == ScreenOrientation.LandscapeLeft || o == ScreenOrientation.LandscapeRight;
        }

        static bool Allowed(ScreenOrientation o)
        {
            switch (o)
            {
                case ScreenOrientation.Portrait: return toPortrait;
                case ScreenOrientation.PortraitUpsideDown: return toPortraitUpsideDown;
                case ScreenOrientation.LandscapeLeft: return toLandscapeLeft;
                case ScreenOrientation.LandscapeRight: return toLandscapeRight;
                default: return false;
            }
        }

        internal static void SetDevice(int w, int h, DeviceOrientation o)
        {
            shortSide = Math.Min(w, h);
            longSide = Math.Max(w, h);
            device = o;
            Evaluate();
        }

        static void Evaluate()
        {
            if (requested == ScreenOrientation.AutoRotation)
            {
                ScreenOrientation d = device >= DeviceOrientation.Portrait && device <= DeviceOrientation.LandscapeRight
                    ? (ScreenOrientation)(int)device
                    : ScreenOrientation.Unknown;
                if (d != ScreenOrientation.Unknown && Allowed(d))
                {
                    actual = d;
                }
            }
            else if (requested != ScreenOrientation.Unknown)
            {
                actual = requested;
            }
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public static class Application
    {
        static string dataPath;

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    // Defaults to a folder under the system temp directory, unlike Unity, which
                    // gives a per-application folder chosen by the platform.
                    dataPath = Path.Combine(Path.GetTempPath(), "UnityPersistentData");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
        }

        public static void SetPersistentDataPath(string path)
        {
            dataPath = Path.GetFullPath(path);
            PlayerPrefs.Invalidate();
        }

        // A phone, so the Android code paths run (against the recording Java stand-in).
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static SystemLanguage systemLanguage
        {
            // Always English in this stub, unlike Unity, which reports the language of the
            // operating system.
            get { return SystemLanguage.English; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            // Only prints the URL, unlike Unity, which asks the system to open it.
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Only sets Engine.QuitRequested, unlike Unity, which closes the player.
            Engine.QuitRequested = true;
        }
    }

    /// <summary>
    /// Fixed strings and a fixed device type in this stub, unlike Unity, which reads them from the
    /// device.
    /// </summary>
    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "Phone Model"; }
        }

        public static string deviceName
        {
            get { return "Phone"; }
        }

        public static DeviceType deviceType
        {
            get { return DeviceType.Handheld; }
        }

        public static string operatingSystem
        {
            get { return "Android OS 9 / API-28"; }
        }
    }

    /// <summary>
    /// Writes plain lines to standard output, unlike Unity, which sends each message to its own log
    /// with a log type and a stack trace.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + Text(message));
        }

        // One line: the exception and where it was thrown.
        public static void LogException(Exception exception)
        {
            string where = "";
            if (exception.StackTrace != null)
            {
                string[] frames = exception.StackTrace.Split('\n');
                string first = frames.FirstOrDefault(f => !f.Trim().StartsWith("at System.", StringComparison.Ordinal) && !f.Trim().StartsWith("at UnityEngine.", StringComparison.Ordinal)) ?? frames[0];
                where = " (" + first.Trim() + ")";
            }
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message + where);
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
