// Stand-in for the Unity engine, not Unity itself: the plain types and services that the game's
// scripts call, with only the members they use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Vector3 eulerAngles;

        public Quaternion rotation
        {
            get => Quaternion.Euler(eulerAngles);
            set => eulerAngles = value.eulerAngles;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }
    }

    /// <summary>Holds its Euler angles; LookRotation gives the yaw only.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };

        public static Quaternion LookRotation(Vector3 forward) => Euler(new Vector3(0f, Mathf.Repeat((float)Math.Atan2(forward.x, forward.z) * 57.29578f, 360f), 0f));
    }

    public static class Mathf
    {
        public static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;

        public static float DeltaAngle(float current, float target)
        {
            float delta = Repeat(target - current, 360f);
            return delta > 180f ? delta - 360f : delta;
        }

        public static float LerpAngle(float a, float b, float t) => a + DeltaAngle(a, b) * Math.Clamp(t, 0f, 1f);
    }

    public static class Random
    {
        /// <summary>
        /// Backed by System.Random, so a seed from InitState gives other numbers than Unity's
        /// generator does.
        /// </summary>
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>Leaves out the maximum.</summary>
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// A settable field here; in Unity persistentDataPath is a read-only property.
        /// </summary>
        public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "UnityPersistentData")).FullName;

        /// <summary>No browser or store here: prints the URL.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public class Collider : Behaviour
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
    }

    /// <summary>Made by the host when it plays a collision.</summary>
    public class Collision
    {
        public readonly Collider collider;

        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public GameObject gameObject => collider.gameObject;
    }

    /// <summary>Keeps its parameters; no clips. The current state is "Idle" until Play is called.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "Idle";

        public void SetInteger(string name, int value) => parameters[name] = value;

        public void SetFloat(string name, float value) => parameters[name] = value;

        public void SetBool(string name, bool value) => parameters[name] = value;

        public int GetInteger(string name) => parameters.TryGetValue(name, out object value) ? (int)value : 0;

        public void Play(string stateName) => state = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { tag = state };
    }

    public struct AnimatorStateInfo
    {
        internal string tag;

        public bool IsTag(string tag) => this.tag == tag;
    }

    public class Texture : Object
    {
    }

    /// <summary>Keeps the image's bytes; nothing is decoded.</summary>
    public class Texture2D : Texture
    {
        byte[] data;

        /// <summary>
        /// Width and height are ignored.
        /// </summary>
        public Texture2D(int width, int height)
        {
        }

        /// <summary>
        /// Accepts any bytes and returns true, where Unity returns false for data it cannot decode.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            this.data = data;
            return true;
        }

        public byte[] EncodeToPNG() => data;
    }

    /// <summary>http(s) through HttpClient; file:// or a plain path from disk. A failure sets error.</summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient();
        public readonly string error;
        public readonly byte[] bytes;

        public WWW(string url)
        {
            try
            {
                // Loads synchronously in the constructor, unlike Unity's WWW, which downloads in
                // the background.
                bytes = url.StartsWith("http") ? http.GetByteArrayAsync(url).Result : File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);
    }

    /// <summary>Counted on the frame loop's clock.</summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        /// <summary>
        /// Counts game time like WaitForSeconds, unlike Unity, which counts unscaled real time.
        /// </summary>
        public WaitForSecondsRealtime(float time) : base(time)
        {
        }
    }
}
