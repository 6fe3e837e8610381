// Stand-in for the rest of the Unity engine that the scripts use: Time, Debug, Input, PlayerPrefs,
// Resources, SystemInfo, Application, 2D physics on circle colliders, and the renderers, animator
// and audio, which hold what is set (PlayOneShot prints the clip's name).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum KeyCode { DownArrow, Mouse0 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine._pressed.Contains(key); }
        /// <summary>
        /// Only button 0 can read as pressed here; Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine._pressed.Contains(KeyCode.Mouse0); }
    }

    /// <summary>Saved to the file that the PLAYERPREFS setting names, read back at the next start.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }
        static readonly string _file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json";
        static readonly Store _store = File.Exists(_file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(_file)) : new Store();

        public static int GetInt(string key, int defaultValue = 0) { return _store.ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return _store.floats.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return _store.strings.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { _store.ints[key] = value; }
        public static void SetFloat(string key, float value) { _store.floats[key] = value; }
        public static void SetString(string key, string value) { _store.strings[key] = value; }
        public static void Save() { File.WriteAllText(_file, JsonConvert.SerializeObject(_store)); }
    }

    public static class Resources
    {
        /// <summary>Gives a blank placeholder prefab named after the path.</summary>
        public static Object Load(string path)
        {
            // Each call makes a new blank object, even for a path already loaded, where Unity
            // returns the stored asset, or null when none exists.
            var placeholder = new GameObject(path);
            Engine.Prefab(placeholder);
            return placeholder;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine's name in lower case, so two machines with the same name share it, unlike
        /// Unity's per-device identifier.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName.ToLowerInvariant(); } }
    }

    public enum SystemLanguage { English, ChineseSimplified }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            // Only Chinese or English comes out here: any UI language other than zh reads as
            // English, while Unity reports many more languages.
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.ChineseSimplified : SystemLanguage.English; }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public static class Physics2D
    {
        static IEnumerable<CircleCollider2D> Live()
        {
            return Engine.All<CircleCollider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy);
        }

        /// <summary>The nearest collider that the segment from origin, along direction, for distance crosses.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue, length = direction.magnitude;
            foreach (var c in Live())
            {
                Vector2 to = (Vector2)c.transform.position - origin;
                float along = (to.x * direction.x + to.y * direction.y) / length;
                float half = c.radius * c.radius - (to.magnitude * to.magnitude - along * along);
                if (half < 0) continue;
                float enter = Math.Max(0, along - (float)Math.Sqrt(half)), leave = along + (float)Math.Sqrt(half);
                if (leave < 0 || enter > distance || enter >= nearest) continue;
                nearest = enter;
                hit.collider = c;
            }
            return hit;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Live().Where(c => ((Vector2)c.transform.position - point).magnitude <= radius + c.radius).ToArray<Collider2D>();
        }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureScale;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        internal bool _visible;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Animator : Behaviour
    {
        public string state;
        /// <summary>
        /// Only records the state name; the layer and time are ignored and nothing plays, unlike
        /// Unity's Animator.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Debug.Log("sound: " + clip.name); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Carried out at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine._pendingScene = sceneName; }
    }
}

namespace UnityEngine.UI
{
    // The scripts name this namespace in their using lines and take nothing from it.
    internal static class Namespace { }
}
