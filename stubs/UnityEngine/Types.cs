// Stand-in for the Unity engine: the components, assets and saved prefs the game's scripts use.
// Cameras, animators, bodies and sounds only hold their state here; nothing is drawn, simulated or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour { }

    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component { }

    public class MeshRenderer : Behaviour { }

    public class Sprite : Object { }

    public struct LayerMask { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public class HideInInspectorAttribute : Attribute { }

    // Saved in a file beside the program, so that what is saved survives a restart.
    public static class PlayerPrefs
    {
        static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

        public static string GetString(string key, string defaultValue = "") =>
            Read().TryGetValue(key, out string value) ? value : defaultValue;

        /// <summary>
        /// Rewrites the file on every call, so values persist at once; Unity keeps changes in
        /// memory until Save or quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(pref => pref.Key + "\t" + pref.Value));
        }

        public static void DeleteAll() => File.Delete(FilePath);

        static Dictionary<string, string> Read() =>
            File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(line => line.Split('\t')).ToDictionary(pref => pref[0], pref => pref[1]) : new Dictionary<string, string>();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        /// <summary>
        /// Stores nothing and always returns true; Unity returns false for a name the mixer does
        /// not expose.
        /// </summary>
        public bool SetFloat(string name, float value) => true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
