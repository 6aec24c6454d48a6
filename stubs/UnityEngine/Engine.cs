// Stand-in for the Unity engine's services and plain components: time, log, prefs, resources, render settings, camera, audio, animation, meshes, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// Equals time, so it never restarts, unlike Unity, where it counts again from zero at each
        /// scene load.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Strings kept in a file beside the binaries.</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                return prefs ?? (prefs = File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                    : new Dictionary<string, string>());
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Prefs.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            // Every SetString rewrites the whole file at once, whereas Unity keeps changes in
            // memory until PlayerPrefs.Save is called or the application quits.
            File.WriteAllText(file, JsonSerializer.Serialize(Prefs));
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(file);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Text assets are the .json files under src/Resources, copied beside the binaries; any
    /// other asset is a blank placeholder. A loaded asset is kept until it is unloaded.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            Object asset;
            if (!loaded.TryGetValue(key, out asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (typeof(T) == typeof(TextAsset) && !File.Exists(file)) return null;
                asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) } : (Object)Activator.CreateInstance(typeof(T));
                asset.name = Path.GetFileName(path);
                loaded[key] = asset;
            }
            return (T)asset;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var entry in new List<KeyValuePair<string, Object>>(loaded))
            {
                if (ReferenceEquals(entry.Value, assetToUnload)) loaded.Remove(entry.Key);
            }
        }
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential,
        ExponentialSquared
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;
        public static FogMode fogMode;
        public static float fogStartDistance;
        public static float fogEndDistance;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Nothing is heard: a source plays its clip by advancing its time with the frames.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        /// <summary>
        /// Here playOnAwake is only stored: nothing starts the clip when the source wakes, unlike
        /// Unity, which plays it when the source is enabled.
        /// </summary>
        public bool loop, playOnAwake = true;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0;
            isPlaying = clip != null;
        }

        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (time < clip.length) return;
            isPlaying = loop;
            time = loop && clip.length > 0 ? time % clip.length : 0;
        }
    }

    public class Animation : Behaviour
    {
        string playing;

        public void Play(string animation) { playing = animation; }
        public void Stop() { playing = null; }
        /// <summary>
        /// A name counts as playing until Stop or the next Play, unlike Unity, where IsPlaying
        /// turns false once a non-looping clip has ended.
        /// </summary>
        public bool IsPlaying(string animation) { return playing == animation; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            colors = new Color[0];
            triangles = new int[0];
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Texture mainTexture;

        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

        public float GetFloat(string propertyName)
        {
            float value;
            return floats.TryGetValue(propertyName, out value) ? value : 0;
        }
    }

    public class Renderer : Component
    {
        [NonSerialized] Material ownMaterial;

        /// <summary>This renderer's own material.</summary>
        public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>AddComponent adds the required component first, if the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}
