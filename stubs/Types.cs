// Stand-in for Unity's value types, assets, components and services (not Unity's code): only the
// members the game's scripts and the player call, doing what ../shared/DESIGN.md says of them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Quaternion holds four components and gives eulerAngles normalised to 0 to 360
    /// degrees; this stub only stores the angles passed to Euler, unchanged.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static float Distance(Vector2 a, Vector2 b) => Vector3.Distance(a, b);
        public static Vector2 MoveTowards(Vector2 from, Vector2 to, float step) => Vector3.MoveTowards(from, to, step);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 MoveTowards(Vector3 from, Vector3 to, float step)
        {
            float d = Distance(from, to);
            return d <= step || d == 0 ? to : from + (to - from) * (step / d);
        }
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(Vector3 angles) => new Quaternion { eulerAngles = angles };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        public static int Abs(int v) => Math.Abs(v);
        public static float Sqrt(float v) => (float)Math.Sqrt(v);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float MoveTowards(float from, float to, float step) => Math.Abs(to - from) <= step ? to : from + Math.Sign(to - from) * step;
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : source.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// This stub always gives LinuxPlayer, whatever machine runs it; Unity reports the real
        /// platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static event Action quitting;
        /// <summary>
        /// In this stub Quit only raises quitting and the run goes on; in Unity the player shuts
        /// down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
        /// <summary>
        /// This stub prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub; Unity gives the real window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum KeyCode { None, Escape }

    /// <summary>The pointer and keys of this frame; the player sets them.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled, mouseDown, mouseHeld, mouseUp;
        public static KeyCode keyDown;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => key == keyDown;
    }

    /// <summary>Kept in memory; the player gives it a file so the values outlive a run.</summary>
    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>(); public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>(); }
        static Store store = new Store();
        static string path;
        public static void UseFile(string file)
        {
            path = file;
            store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
        }
        static void Save() { if (path != null) File.WriteAllText(path, JsonSerializer.Serialize(store)); }
        public static void DeleteAll() { store = new Store(); Save(); }
        public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => store.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { store.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { store.strings[key] = value; Save(); }
    }

    public class TextAsset : Object { public string text; }

    public static class Resources
    {
        /// <summary>Assets the player registers under their path (prefabs, materials, sprites).</summary>
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path)
        {
            if (path == null) return null;
            if (assets.TryGetValue(path, out var asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Unlike Unity's JsonUtility, System.Text.Json here also writes public properties and
        /// skips private fields marked SerializeField.
        /// </summary>
        public static string ToJson(object value) => JsonSerializer.Serialize(value, value.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public class Material : Object { public Color color = Color.white; }
    public class Texture : Object { public int width, height; }
    public enum TextureFormat { RGB24 }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
        /// <summary>
        /// Empty in this stub: no screen pixels are copied, as Unity would copy them.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }
    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// This stub ignores rect and pivot, which Unity's Sprite.Create uses.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = "Snapshot" };
    }
    public class AudioClip : Object { }

    public class Renderer : Component { public bool enabled = true; public Material material; }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int index, float weight) => weights[index] = weight;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Holds the parameters; the player's clip, called every frame, reads them.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public Action<Animator> clip;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        /// <summary>
        /// Bools share the integer table in this stub, so GetInteger reads 1 or 0 after SetBool;
        /// Unity keeps parameter types apart.
        /// </summary>
        public void SetBool(string name, bool value) => ints[name] = value ? 1 : 0;
        public bool GetBool(string name) => GetInteger(name) != 0;
        void Update() => clip?.Invoke(this);
    }
    public class Animation : Behaviour { }

    /// <summary>Orthographic along +z: 100 screen pixels to a world unit, the screen centre on the camera.</summary>
    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        public static Camera main => Engine.All.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public Vector3 ScreenToWorldPoint(Vector3 p) { var c = transform.position; return new Vector3(c.x + (p.x - Screen.width / 2) / 100f, c.y + (p.y - Screen.height / 2) / 100f, c.z + p.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { var c = transform.position; return new Vector3((p.x - c.x) * 100 + Screen.width / 2, (p.y - c.y) * 100 + Screen.height / 2, p.z - c.z); }
        public Ray ScreenPointToRay(Vector3 p) => new Ray { origin = ScreenToWorldPoint(new Vector3(p.x, p.y, 0)) };
    }

    public struct Ray { public Vector3 origin; }
    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public class Collider : Component { public bool enabled = true; public float radius = 0.5f; }

    public static class Physics
    {
        /// <summary>
        /// Unlike Unity's cast along a 3D ray, this stub takes colliders whose centre lies within
        /// radius of the ray origin in x and y, and picks the smallest z.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit
            {
                collider = Engine.All.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider>())
                    .Where(c => c != null && c.enabled && Vector2.Distance(c.transform.position, ray.origin) <= c.radius)
                    .OrderBy(c => c.transform.position.z).FirstOrDefault()
            };
            return hit.collider != null;
        }
    }
}
