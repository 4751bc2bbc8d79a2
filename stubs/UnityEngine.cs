// Stand-in for the rest of the Unity engine that the game calls: time, random numbers, logging,
// PlayerPrefs, the device (Application, Input, Camera), Resources, maths, sprites, 2D physics
// components and audio. Unity is the host and is not rebuilt; a stand-in AudioSource prints what
// it plays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// Uses System.Random, so a given seed yields other numbers than Unity's own generator
        /// would.
        /// </summary>
        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>
        /// The upper bound is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max > min ? random.Next(min, max) : min;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Writes to standard output with an "Error: " prefix, while Unity logs the message at
        /// error level.
        /// </summary>
        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Kept for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Holds ints only; Unity also stores floats and strings and keeps them on disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    /// <summary>
    /// What the device reports, which the host may set.
    /// </summary>
    public static class Application
    {
        static string path;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Settable here and made on first read as a temporary folder; in Unity the property is
        /// read-only.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                path = path ?? Directory.CreateTempSubdirectory("persistent").FullName;
                return path;
            }
            set
            {
                path = Directory.CreateDirectory(value).FullName;
            }
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>
    /// Reads the game's Resources folder, copied beside the program.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Turns any file named path with some extension into a TextAsset, whatever its kind; Unity
        /// loads each asset as its own type.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public Vector2 normalized => magnitude > 0 ? this * (1 / magnitude) : this;

        public static Vector2 operator *(Vector2 v, float d)
        {
            return new Vector2(v.x * d, v.y * d);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 v, float d)
        {
            return new Vector3(v.x * d, v.y * d, v.z * d);
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// All four components are zero, while Unity's identity has w equal to 1.
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString()
        {
            return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;

        public Collision2D(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool muted;

        public bool mute
        {
            get
            {
                return muted;
            }
            set
            {
                muted = value;
                Debug.Log("Sound: " + clip.name + (value ? " muted" : " unmuted"));
            }
        }

        public void Play()
        {
            Debug.Log("Sound: " + clip.name + (loop ? " plays in a loop" : " plays"));
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Debug.Log("Sound: " + oneShot.name);
        }
    }

    /// <summary>
    /// The pointer; the host releases it at a point for one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool released;

        /// <summary>
        /// Only button 0 is ever reported released.
        /// </summary>
        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && released;
        }

        public static void ReleaseMouse(Vector3 position)
        {
            mousePosition = position;
            released = true;
        }
    }

    /// <summary>
    /// Screen points are world points.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns any Camera found, while Unity wants the camera tagged MainCamera.
        /// </summary>
        public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera));

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }
}
