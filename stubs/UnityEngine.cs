// Stand-in for the Unity engine's scripting API (the engine is not rebuilt): the members that src/
// calls, run by the frame loop in Engine.cs. Screen, Application, Debug, Handheld (a device) and
// AudioSource print one line saying what happened; Social is a sign-in stand-in that answers
// success; Sprite and AudioClip are named placeholders with no art or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// GameObjects register in Engine.objects when constructed and keep their components in a list,
    /// and the frame loop reaches script methods by name through MonoBehaviour.Call.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// A copy of the object, its name, tag and components (fields copied as they are), at
        /// position, in the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name, whereas Unity appends "(Clone)", and the
            // original's children are not copied, unlike Unity.
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.position = position;
            foreach (Component component in original.components.Skip(1))
            {
                // Components are copied field by field, so a field that refers to the original or
                // its components still does after copying, whereas Unity remaps such references to
                // the copy.
                copy.components.Add(component.Clone(copy));
            }
            return copy;
        }

        public static void Destroy(GameObject obj, float t = 0)
        {
            if (t > 0)
            {
                Engine.Schedule(obj, null, t, () => obj.destroyed = true);
            }
            else
            {
                obj.destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes: unlike Unity, no OnEnable or OnDisable is called.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake at once on an active object; here Awake, OnEnable and Start wait
            // for the next Engine.Frame.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, whereas Unity throws.
            return Engine.objects.Where(o => o.tag == tag && !o.destroyed && o.activeInHierarchy).ToArray();
        }

        internal void Touched(Collider other)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call("OnTriggerEnter", other);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.started = false;
            return copy;
        }
    }

    /// <summary>
    /// A child's position is its parent's plus its localPosition.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Setting parent keeps localPosition, so the world position moves by the parent's
        /// position, whereas Unity keeps the world position; rotation and scale are ignored.
        /// </summary>
        public Transform parent;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
    }

    public class MonoBehaviour : Component
    {
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(gameObject, this, time, () => Call(methodName));
        }

        public void CancelInvoke()
        {
            Engine.CancelInvokes(this);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(this, routine);
        }

        /// <summary>
        /// Calls the method of that name, private too, when the script has one.
        /// </summary>
        internal void Call(string methodName, params object[] args)
        {
            if (!methods.TryGetValue((GetType(), methodName), out MethodInfo method))
            {
                method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(GetType(), methodName)] = method;
            }
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// AddForce adds force / mass over one physics step to the velocity; the loop moves the body
    /// by its velocity. No gravity.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void AddForce(Vector3 force)
        {
            velocity += force * (Time.deltaTime / mass);
        }
    }

    /// <summary>
    /// An axis-aligned box of size around the object's position.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool enabled = true;

        internal bool Live => enabled && gameObject.activeInHierarchy;
    }

    public class CharacterController : Collider
    {
        public void Move(Vector3 motion)
        {
            // Unlike Unity, the move is never blocked by colliders.
            if (enabled)
            {
                transform.position += motion;
            }
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public float volume = 1;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            float loudness = volume * volumeScale;
            Console.WriteLine("Audio: " + clip.name + (loudness > 0 ? " at loudness " + loudness : " (silent)"));
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float sqrMagnitude => x * x + y * y + z * z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        /// <summary>
        /// Between the bounds, given in either order.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * (float)source.NextDouble();

        /// <summary>
        /// From min up to max, max excluded.
        /// </summary>
        public static int Range(int min, int max) => source.Next(min, max);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 point;
                do
                {
                    point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (point.sqrMagnitude > 1);
                return point;
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s every frame, whereas Unity's value varies with the frame rate.
        /// </summary>
        public const float deltaTime = 0.02f;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        /// <summary>
        /// Set by the host when it presses the back key; the loop clears it after one frame's
        /// Updates.
        /// </summary>
        public static bool escape;

        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && escape;
    }

    /// <summary>
    /// Keys are kept in a file in the working directory, read back at first use; unset keys read 0.
    /// </summary>
    public static class PlayerPrefs
    {
        public const string file = "playerprefs.txt";
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        internal static void Forget()
        {
            values = null;
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : 0;

        public static float GetFloat(string key) => Values.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0;

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void Save()
        {
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Screen
    {
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Console.WriteLine("Screen: " + width + "x" + height + (fullscreen ? " full screen" : " windowed"));
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("Application: open " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Application: quit");
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("Debug: " + message);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("Handheld: vibrate");
        }
    }

    /// <summary>
    /// Sign-in stand-in: every call answers success. Unlocked achievements and the best score of
    /// each leaderboard are kept for the run.
    /// </summary>
    public static class Social
    {
        public static readonly ILocalUser localUser = new LocalUser();
        private static readonly HashSet<string> unlocked = new HashSet<string>();
        private static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        private class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Console.WriteLine("Social: signed in");
                callback(true);
            }
        }

        internal static void Forget()
        {
            unlocked.Clear();
            scores.Clear();
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            unlocked.Add(achievementID);
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Social: leaderboard " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Social: achievements " + string.Join(", ", unlocked));
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
