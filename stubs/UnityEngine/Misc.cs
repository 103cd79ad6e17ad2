// Stand-in for the Unity engine (UnityEngine): Debug, PlayerPrefs, SystemInfo, Input, LayerMask and the components
// that the game only switches on and off (camera, particles, audio, renderer, collider), plus NavMeshAgent,
// which the player loop moves in a straight line toward its destination. No rendering, audio output or input device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    /// <summary>Kept as key=value lines in a file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string PrefsFile { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, string> Read()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (!File.Exists(PrefsFile)) return values;
            foreach (string line in File.ReadAllLines(PrefsFile))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
            }
            return values;
        }

        public static string GetString(string key, string defaultValue)
        {
            return Read().TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> values = Read();
            values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in values)
                lines.Add(Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value));
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(PrefsFile, lines);
        }
    }

    public static class SystemInfo
    {
        /// <summary>Stable on one machine: a hash of the machine's and the user's names.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    /// <summary>No input device: a tap of the host has no screen position, so the pointer never moves.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>The built-in layers by index; a new name gets the next free user layer.</summary>
        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            if (names.Count < 8) names.AddRange(new[] { "", "" });
            names.Add(layerName);
            return names.Count - 1;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void PlayDelayed(float delay) { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    /// <summary>Moves its object in a straight line toward the destination at its speed, each frame.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3 mDestination;
        public float speed { get; set; } = 3.5f;
        public int avoidancePriority { get; set; } = 50;

        public Vector3 destination
        {
            get { return mDestination; }
            set { mDestination = value; hasPath = true; }
        }

        bool hasPath;
        public bool SetDestination(Vector3 target) { destination = target; return true; }

        internal void Move(float deltaTime)
        {
            if (!hasPath) return;
            Vector3 pos = transform.position;
            Vector3 next = Vector3.MoveTowards(pos, mDestination, speed * deltaTime);
            if (next != pos) transform.forward = next - pos;
            transform.position = next;
            if (next == mDestination) hasPath = false;
        }
    }
}
