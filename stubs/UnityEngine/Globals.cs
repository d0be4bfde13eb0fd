// Stand-in for Unity's static services: Time (a fixed 1/60 s frame), Input (fed by the host),
// Screen (1080x1920), Application (the Android release build), Debug (printed to standard output).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Time moves only when Engine calls Advance, one frame per call, so realtimeSinceStartup and
    /// smoothDeltaTime follow that game clock rather than wall time or an average. Input keeps what
    /// the host pressed until EndFrame clears the per-frame sets.
    /// </summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static float fixedTime => time;
        public static float smoothDeltaTime => deltaTime;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time - sceneStart;
        internal static float sceneStart;

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += Engine.FrameTime;
        }

        internal static void Reset()
        {
            time = unscaledTime = sceneStart = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    /// <summary>
    /// These enum numbers differ from Unity's KeyCode values, so a key cast to or from int does not
    /// match Unity.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static TouchPhase phase;

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool anyKeyDown => down.Count > 0;
        public static bool anyKey => held.Count > 0;
        public static int touchCount => held.Contains(KeyCode.Mouse0) || up.Contains(KeyCode.Mouse0) ? 1 : 0;
        public static bool multiTouchEnabled { get; set; }
        /// <summary>
        /// The index is ignored and fingerId is always 0, unlike Unity, which throws for an index
        /// past touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { position = mousePosition, phase = phase };

        /// <summary>The host's pointer going down at a screen point (over no UI unless a tap says so); seen as "down" during the next frame.</summary>
        public static void Press(Vector2 screen)
        {
            Engine.lastHit.Clear();
            mousePosition = screen;
            down.Add(KeyCode.Mouse0);
            held.Add(KeyCode.Mouse0);
            phase = TouchPhase.Began;
        }

        public static void Drag(Vector2 screen)
        {
            mousePosition = screen;
            phase = TouchPhase.Moved;
        }

        public static void Release(Vector2 screen)
        {
            mousePosition = screen;
            held.Remove(KeyCode.Mouse0);
            up.Add(KeyCode.Mouse0);
            phase = TouchPhase.Ended;
        }

        /// <summary>A key pressed and released during the next frame.</summary>
        public static void Key(KeyCode key)
        {
            down.Add(key);
            up.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            if (phase == TouchPhase.Began) phase = TouchPhase.Stationary;
        }

        internal static void Reset()
        {
            down.Clear();
            held.Clear();
            up.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 420;
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public enum SystemLanguage { English, Chinese, ChineseSimplified, ChineseTraditional, German, Spanish, Portuguese, Turkish, Russian, Unknown }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => true;
        public static string version => "1.0";
        public static string identifier => "com.game.ballshooter";
        public static int targetFrameRate { get; set; } = 60;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// Gives the folder holding the PlayerPrefs file, not a per-app data folder as on a device.
        /// </summary>
        public static string persistentDataPath => System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(PlayerPrefs.FilePath));

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.Quit();
        }

        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
    }

    public static class Debug
    {
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogWarning(object message, Object context) => Console.WriteLine(message);
        public static void LogWarningFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogError(object message) => Console.WriteLine(message);
        public static void LogError(object message, Object context) => Console.WriteLine(message);
        public static void LogErrorFormat(string format, params object[] args) => Console.WriteLine(format, args);

        /// <summary>
        /// Besides printing, each exception is also kept in Engine.Errors.
        /// </summary>
        public static void LogException(Exception e)
        {
            Engine.Errors.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float d = 0) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c, float t = 0) { }
    }
}
