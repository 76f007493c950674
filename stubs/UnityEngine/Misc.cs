// Stand-in for the Unity engine (not the engine itself): animation, sound, rendering settings,
// the application, the console, saved preferences and input, as far as the scripts call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public AnimationClip[] clips = new AnimationClip[0];
        Dictionary<string, float> values = new Dictionary<string, float>();
        public string CurrentState { get; private set; }

        public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && v != 0;
        public void SetFloat(string name, float value) => values[name] = value;
        public void Play(string stateName) => CurrentState = stateName;
        /// <summary>A played state applies at once here, so there is nothing left to evaluate.</summary>
        public void Update(float deltaTime) { }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            // Unity reads clip info from the controller's current state, while this stub returns
            // the clip whose name equals the last string given to Play, falling back to the first
            // clip, or an empty array when there are no clips.
            var clip = clips.FirstOrDefault(c => c.name == CurrentState) ?? clips.FirstOrDefault();
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
        }

        internal override void OnCloned() => values = new Dictionary<string, float>(values);
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Each clip lasts one second unless length is set, because nothing here reads audio data;
        /// AudioSource.isPlaying compares Time.time against this length.
        /// </summary>
        public float length = 1f;
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        double playingUntil;
        public bool isPlaying => Time.time < playingUntil;
        public void Play() => playingUntil = Time.time + (clip?.length ?? 0);
        public void PlayOneShot(AudioClip oneShot) => playingUntil = Math.Max(playingUntil, Time.time + (oneShot?.length ?? 0));
    }

    public class ParticleSystem : Component
    {
        public int PlayCount { get; private set; }
        /// <summary>
        /// Only counts calls and emits nothing, unlike Unity, where Play starts the particle
        /// effect.
        /// </summary>
        public void Play() => PlayCount++;
    }

    public class Texture : Object { public Texture(string name) { this.name = name; } }
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material(string name) { this.name = name; }
    }

    public class MeshRenderer : Component { public bool enabled = true; }

    public class Terrain : Behaviour
    {
        public float detailObjectDistance = 80f;
        public float detailObjectDensity = 1f;
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        /// <summary>A plain projection: 10 pixels a unit across the camera's view, from the centre of an 800 x 600 screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            return new Vector3(400 + local.x * 10, 300 + local.y * 10, local.z);
        }
    }

    public static class QualitySettings
    {
        internal static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class RenderSettings { public static bool fog; }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Fixed at LinuxPlayer on every machine, unlike Unity, which reports the platform it is
        /// running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void Quit() { PlayerPrefs.Save(); Engine.QuitRequested = true; }
        public static void OpenURL(string url) => Engine.Log("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString());
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message, Object context = null) => Engine.Log("Warning: " + message);
        public static void LogError(object message, Object context = null) => Engine.Log("Error: " + message);
    }

    /// <summary>Kept in a text file, one "key=value" a line, named by CHEETAH_PREFS or else in the user's data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath => Environment.GetEnvironmentVariable("CHEETAH_PREFS") is string p && p != ""
            ? p : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CheetahGame", "playerprefs.txt");

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int at = line.LastIndexOf('=');
                        if (at > 0 && int.TryParse(line.Substring(at + 1), out int v)) values[line.Substring(0, at)] = v;
                    }
                return values;
            }
        }

        internal static void Unload() => values = null;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    public enum KeyCode { C, Escape }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();

        /// <summary>
        /// An axis that was never set reads 0 here, and an unpressed or unknown button reads false,
        /// while Unity throws for an axis or button missing from its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        /// <summary>No key is held: the host has no keyboard keys, only the stick and Jump.</summary>
        public static bool GetKey(KeyCode key) => false;
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);

        /// <summary>Host side: holds an axis at a value until it is set again.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = Mathf.Clamp(value, -1, 1);
        /// <summary>Host side: presses a button for the next frame.</summary>
        public static void PressButton(string buttonName) => buttonsDown.Add(buttonName);

        internal static void EndFrame() => buttonsDown.Clear();
        internal static void Clear() { axes.Clear(); buttonsDown.Clear(); }
    }
}
