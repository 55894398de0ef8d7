// A stand-in for the Unity engine: time, screen, input, the application, the log, animation, particles and sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 640;
        public static int height = 360;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60;
        public static float time { get; internal set; }
    }

    public static class Application
    {
        static string DataPath;

        /// <summary>
        /// By default the folder cgfx2020 under the user's application data, made when first asked for.
        /// </summary>
        public static string persistentDataPath
        {
            get => DataPath ??= Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "cgfx2020")).FullName;
            set => DataPath = value;
        }

        /// <summary>
        /// Opens nothing: prints what it would open.
        /// </summary>
        public static void OpenURL(string Url) => Console.WriteLine("open " + Url);

        public static void Quit() => Engine.QuitRequested = true;
    }

    /// <summary>
    /// The log goes to standard error; gizmos are an editor's, so nothing is drawn.
    /// </summary>
    public static class Debug
    {
        public static void Log(object Message) => Console.Error.WriteLine(Message);
        public static void LogWarning(object Message) => Console.Error.WriteLine(Message);
        public static void LogError(object Message) => Console.Error.WriteLine(Message);

        public static void DrawLine(Vector3 Start, Vector3 End, Color Tint)
        {
        }

        public static void DrawRay(Vector3 Start, Vector3 Direction, Color Tint)
        {
        }
    }

    public enum KeyCode
    {
        W,
        A,
        S,
        D,
        Space,
        F,
        P,
        Alpha1,
        Alpha2
    }

    /// <summary>
    /// The keys the host holds this frame and the mouse move it gave.
    /// </summary>
    public static class Input
    {
        internal static HashSet<KeyCode> Held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> HeldBefore = new HashSet<KeyCode>();
        internal static float MouseX;
        internal static float MouseY;

        public static float GetAxis(string Axis)
        {
            switch (Axis)
            {
                case "Horizontal":
                    return Key(KeyCode.D) - Key(KeyCode.A);
                case "Vertical":
                    return Key(KeyCode.W) - Key(KeyCode.S);
                case "Mouse X":
                    return MouseX;
                case "Mouse Y":
                    return MouseY;
                default:
                    throw new ArgumentException("Input axis " + Axis + " is not set up");
            }
        }

        static float Key(KeyCode Code) => Held.Contains(Code) ? 1 : 0;

        /// <summary>
        /// Held this frame and not the last.
        /// </summary>
        public static bool GetKeyDown(KeyCode Code) => Held.Contains(Code) && !HeldBefore.Contains(Code);

        public static bool GetButtonDown(string Button) => Button == "Jump" && GetKeyDown(KeyCode.Space);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();

        public void SetBool(string Name, bool Value) => Bools[Name] = Value;
        public bool GetBool(string Name) => Bools.GetValueOrDefault(Name);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;

        public void Stop() => isPlaying = false;
    }

    /// <summary>
    /// The sound device: a sound that starts prints its name and the time it plays from.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float time;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound " + name + " from " + time.ToString(CultureInfo.InvariantCulture) + "s");
        }

        public void PlayDelayed(float Seconds) => Engine.StartRoutine(this, After(Seconds));

        IEnumerator After(float Seconds)
        {
            yield return new WaitForSeconds(Seconds);
            Play();
        }
    }
}
