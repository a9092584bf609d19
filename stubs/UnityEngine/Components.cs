// Stand-in for the game engine's built-in components, assets and services (UnityEngine): boxes
// for colliders, an orthographic camera, placeholders for art and sound, PlayerPrefs in a text file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box of the given size around its transform's position.</summary>
    public class Collider : Behaviour
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider on an active object whose layer is in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Vector3 min = c.transform.position - c.size / 2f, max = c.transform.position + c.size / 2f;
                float near = 0f, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (Math.Abs(d) < 1e-6f)
                    {
                        if (o < min[i] || o > max[i])
                            near = float.MaxValue;
                        continue;
                    }
                    float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && (hit.transform == null || near < hit.distance))
                    hit = new RaycastHit { transform = c.transform, point = ray.origin + ray.direction * near, distance = near };
            }
            return hit.transform != null;
        }
    }

    /// <summary>
    /// An orthographic view of a Width x Height screen: a pixel maps to a world point by the
    /// camera's position and PixelsPerUnit; rays start at the camera's depth and point along +z.
    /// </summary>
    public class Camera : Behaviour
    {
        public const float Width = 1920f, Height = 1080f, PixelsPerUnit = 100f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Ray(new Vector3(c.x + (p.x - Width / 2f) / PixelsPerUnit, c.y + (p.y - Height / 2f) / PixelsPerUnit, c.z), Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) * PixelsPerUnit + Width / 2f, (w.y - c.y) * PixelsPerUnit + Height / 2f, w.z - c.z);
        }
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    /// <summary>Plays for its duration, then stops by itself unless it loops.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop;
        bool playing;
        float startTime;

        public bool isPlaying => playing && (loop || Time.time - startTime < duration);

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() => playing = false;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip?.name);
    }

    /// <summary>Blank art and sound: named placeholders.</summary>
    public class Asset : Object
    {
        public Asset(string name) => this.name = name;
    }

    public class Sprite : Asset { public Sprite(string name) : base(name) { } }
    public class Texture : Asset { public Texture(string name) : base(name) { } }
    public class Material : Asset { public Material(string name) : base(name) { } }
    public class AudioClip : Asset { public AudioClip(string name) : base(name) { } }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum KeyCode
    {
        None,
        Space,
    }

    /// <summary>The host sets the pointer, and a press, release or key for one frame.</summary>
    public static class Input
    {
        internal static bool down, up;
        internal static KeyCode key;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode code) => code != KeyCode.None && key == code;

        internal static void Clear()
        {
            down = up = false;
            key = KeyCode.None;
        }
    }

    /// <summary>Kept in a small text file, "key=value" a line; PLAYERPREFS_FILE picks the file.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? File.ReadAllLines(loadedFrom).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(loadedFrom, values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.WriteAllLines(loadedFrom, new string[0]);
        }
    }

    /// <summary>Progress rises by a tenth a frame to 0.9 and waits there until activation is allowed.</summary>
    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
        internal int sceneIndex;
        int steps;

        internal void Step()
        {
            steps++;
            progress = steps >= 9 ? 0.9f : steps * 0.1f;
            if (progress >= 0.9f && allowSceneActivation)
            {
                Host.loading = null;
                Host.LoadScene(sceneIndex);
                progress = 1f;
                isDone = true;
            }
        }
    }
}
