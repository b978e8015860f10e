// Stands in for the Unity engine: particles, renderers, audio, input, time, logging, saved values,
// resources and the Android bridge classes. Nothing is drawn or sounded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public bool collisionEnabled;
        public int particleCount;
        float startSpeed = 5;
        public bool isStopped => !isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Emit(int count) => particleCount += count;
        public MainModule main => new MainModule { system = this };

        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxCurve startSpeed { get => system.startSpeed; set => system.startSpeed = value.constant; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve { constant = constant };
        }
    }

    public class Material : Object
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        /// <summary>
        /// Unlike Unity, the copy made by material is not assigned back, so sharedMaterial keeps
        /// the original afterwards.
        /// </summary>
        Material own;

        // The renderer's own copy of its material, made on first use.
        public Material material => own ?? (own = new Material { name = sharedMaterial?.name, color = sharedMaterial?.color ?? default });
    }

    public class MeshRenderer : Renderer { }

    public class Canvas : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("AudioSource.Play " + clip?.name);
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => Debug.Log("AudioSource.PlayOneShot " + clip?.name);
    }

    public enum KeyCode { Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), was = new HashSet<KeyCode>();
        static bool mouse, mouseWas;
        public static Vector3 mousePosition { get; private set; }

        internal static void Set(bool button, Vector3 position, params KeyCode[] keys)
        {
            was = held;
            held = new HashSet<KeyCode>(keys);
            mouseWas = mouse;
            mouse = button;
            mousePosition = position;
        }

        static KeyCode Code(string name) => name switch
        {
            "up" => KeyCode.UpArrow,
            "down" => KeyCode.DownArrow,
            "left" => KeyCode.LeftArrow,
            "right" => KeyCode.RightArrow,
            _ => throw new ArgumentException("Input Key named: " + name + " is unknown"),
        };

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !was.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && was.Contains(key);
        public static bool GetKey(string name) => GetKey(Code(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Code(name));
        /// <summary>
        /// Only button 0 is ever reported here; Unity reports the other mouse buttons as well.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouse && !mouseWas;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouse && mouseWas;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)World.time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) => World.prefs.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => World.prefs[key] = value;
    }

    public static class Resources
    {
        static T As<T>(Object o) where T : Object => o as T ?? (o as GameObject)?.GetComponent<T>();
        public static T Load<T>(string path) where T : Object => LoadAll<T>(path).FirstOrDefault();
        public static T[] LoadAll<T>(string path) where T : Object =>
            World.resources.TryGetValue(path, out var assets) ? assets.Select(As<T>).Where(a => a != null).ToArray() : new T[0];
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here; Unity reports the real screen size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub; Unity reports the platform the game runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    public class AndroidJavaObject
    {
        protected string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
            Debug.Log("AndroidJavaObject " + className);
        }

        public void Call(string methodName, params object[] args) => Debug.Log(className + "." + methodName + "(" + string.Join(", ", args) + ")");

        /// <summary>
        /// Only logs the call and returns default; Unity calls the Java method and returns its
        /// result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default;
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log(className + "." + fieldName);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class HideInInspector : Attribute { }

    public class CreateAssetMenu : Attribute
    {
        public string menuName;
    }
}
