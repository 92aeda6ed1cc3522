// A stand-in for the Unity engine, written for this project; it is not a rebuild of Unity.
// Records in place of a renderer and a sound device, the camera, the log and the input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float value) ? value : 0; }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Material material;
    }

    /// <summary>Records the parameters it is given; a trigger reads back as a true bool.</summary>
    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(string name) { bools[name] = true; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
    }

    /// <summary>Alive for its duration after it is enabled.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        float enabledAt;

        void OnEnable() { enabledAt = Time.time; }

        public bool IsAlive(bool withChildren = true) { return Time.time < enabledAt + duration; }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Records what it is told to play.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { isPlaying = true; }
    }

    public class Camera : Component
    {
        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    if (gameObject.GetComponent<Camera>() != null)
                    {
                        return gameObject.GetComponent<Camera>();
                    }
                }
                return null;
            }
        }
    }

    /// <summary>Unity's console: here the standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum KeyCode { A = 97 }

    /// <summary>Answers what the host set for this frame; buttons and keys pressed are let go at the frame's end.</summary>
    public static class Input
    {
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0; }

        public static void PressButton(string buttonName) { buttonsDown.Add(buttonName); }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            keysDown.Clear();
        }
    }

    // Inspector attributes, plain markers here.
    public class PropertyAttribute : Attribute
    {
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }

    public class SpaceAttribute : PropertyAttribute { }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class DisallowMultipleComponent : Attribute { }

    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }
}
