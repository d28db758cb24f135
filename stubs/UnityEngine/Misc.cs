// Stand-in for the rest of the engine that the scripts call: Time, Input, Debug, SystemInfo,
// Application, PlayerPrefs (kept in a file under Application.persistentDataPath), Resources (a
// blank placeholder object for missing art), Camera, Screen, Renderer, Material, Rigidbody and
// the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        /// <summary>
        /// Always the fixed FrameTime, unlike Unity, where deltaTime is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
        internal static double timeAsDouble { get { return Engine.time; } }
    }

    public static class Input
    {
        public static bool anyKeyDown { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine("LOG: " + message);
        }

        public static void LogError(object message)
        {
            Engine.Errors.Add(message.ToString());
            Console.Error.WriteLine("ERROR: " + message);
        }

        public static void LogException(Exception exception)
        {
            Engine.Errors.Add(exception.ToString());
            Console.Error.WriteLine("EXCEPTION: " + exception);
        }
    }

    public static class SystemInfo
    {
        /// <summary>The machine's id, stable for the machine.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = "/etc/machine-id";
                return File.Exists(path) ? File.ReadAllText(path).Trim() : Environment.MachineName;
            }
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }

        public static string persistentDataPath
        {
            get { return Engine.DataPath; }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            // Changes reach the file only through Save, whereas Unity also writes them to disk
            // when the application quits.
            Values[key] = value;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(Values));
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>The art is missing: every path gives a blank placeholder object.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!cache.TryGetValue(path, out Object found) || found == null)
            {
                GameObject blank = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                blank.transform.parent = Engine.PrefabRoot.transform;
                found = blank;
                cache[path] = found;
            }
            return found as T;
        }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                // The first enabled camera in an active object is taken, whatever its tag, unlike
                // Unity, which looks for a camera tagged MainCamera.
                foreach (GameObject go in Engine.AllObjects())
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled && go.activeInHierarchy)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>An orthographic projection of a world point to pixels of this camera's rect.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = position - transform.position;
            float aspect = (float)Screen.width * rect.width / (Screen.height * rect.height);
            float nx = (local.x / (orthographicSize * aspect) + 1) / 2;
            float ny = (local.y / orthographicSize + 1) / 2;
            return new Vector3((rect.x + nx * rect.width) * Screen.width, (rect.y + ny * rect.height) * Screen.height, local.z);
        }
    }

    public class Material
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            offsets[propertyName] = offset;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            return offsets.TryGetValue(propertyName, out Vector2 offset) ? offset : new Vector2(0, 0);
        }
    }

    public class Renderer : Component
    {
        Material instance;

        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material
        {
            get { return instance ?? (instance = new Material()); }
        }
    }

    public enum ForceMode
    {
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Velocity is only stored; nothing here moves the object or applies gravity, unlike
            // Unity's physics, which integrates it each physics step.
            velocity += force;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here, whereas Unity adds the required component when a script
        /// carrying this attribute is added.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
