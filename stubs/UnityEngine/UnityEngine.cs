// Stand-in for the Unity engine, which is not rebuilt: only the members that the game's scripts
// call, written from those calls, and a small frame loop (PlayerLoop) in place of Unity's player.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Destroys a GameObject and its child objects at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;

            if (go == null || !PlayerLoop.objects.Remove(go)) return;

            foreach (GameObject child in PlayerLoop.objects.Where(o => o.transform.parent == go.transform).ToArray())
            {
                Destroy(child);
            }
        }

        /// <summary>
        /// Keeps the object (or a component's GameObject) across LoadLevel.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go._kept = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> _components = new List<Component>();
        internal bool _kept;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// Adds the component and calls its Awake at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            _components.Add(component);
            PlayerLoop.Send(component, "Awake");

            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _started;
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Records the clip's name as played in this frame.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            PlayerLoop.played.Add(clip.name);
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

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { eulerAngles = euler };
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color white
        {
            get { return new Color { r = 1, g = 1, b = 1, a = 1 }; }
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + width + ", " + height + ")";
        }
    }

    public enum TextAnchor
    {
        MiddleCenter
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
    }

    /// <summary>
    /// Records what is drawn and answers the click of the current frame (origin at the top left).
    /// </summary>
    public static class GUI
    {
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            PlayerLoop.drawn.Add("button \"" + text + "\" " + position);

            return IsClicked(position);
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            PlayerLoop.drawn.Add("toggle \"" + text + "\" " + value + " " + position);

            return IsClicked(position) ? !value : value;
        }

        private static bool IsClicked(Rect r)
        {
            if (PlayerLoop.s_click == null) return false;

            Vector2 c = PlayerLoop.s_click.Value;

            return c.x >= r.x && c.x < r.x + r.width && c.y >= r.y && c.y < r.y + r.height;
        }
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 600;
    }

    public static class Time
    {
        public static float deltaTime = 1f / 30;
    }

    public static class Application
    {
        /// <summary>
        /// Takes effect at the start of the next frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            PlayerLoop.s_levelToLoad = name;
        }

        public static void Quit()
        {
            PlayerLoop.quit = true;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The file under Resources/ beside the program named path plus any extension: a .png as a
        /// Texture2D, another file as a TextAsset, null when there is none.
        /// </summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;

            if (file == null) return null;

            if (Path.GetExtension(file) == ".png")
            {
                // IHDR: width and height, big-endian, at bytes 16 and 20
                byte[] png = File.ReadAllBytes(file);

                return new Texture2D { name = path, width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) };
            }

            return new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    /// <summary>
    /// The stand-in's own frame loop: scenes are registered by name as code that builds them.
    /// </summary>
    public static class PlayerLoop
    {
        private static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static string s_levelToLoad;
        internal static Vector2? s_click;

        public static List<GameObject> objects = new List<GameObject>();
        /// <summary>
        /// What GUI drew and what sounds played in the last frame.
        /// </summary>
        public static List<string> drawn = new List<string>();
        public static List<string> played = new List<string>();
        public static string sceneName;
        public static bool quit;

        public static void RegisterScene(string name, Action build)
        {
            s_scenes[name] = build;
        }

        /// <summary>
        /// Loads a pending level, then calls Start on new behaviours, Update, and OnGUI with the click.
        /// </summary>
        public static void RunFrame(Vector2? click)
        {
            drawn.Clear();
            played.Clear();

            if (s_levelToLoad != null)
            {
                foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o._kept).ToArray())
                {
                    Object.Destroy(go);
                }

                sceneName = s_levelToLoad;
                s_levelToLoad = null;
                s_scenes[sceneName]();
            }

            MonoBehaviour[] behaviours = objects.SelectMany(o => o._components).OfType<MonoBehaviour>().ToArray();

            foreach (MonoBehaviour b in behaviours.Where(o => !o._started))
            {
                b._started = true;
                Send(b, "Start");
            }

            foreach (MonoBehaviour b in behaviours)
            {
                Send(b, "Update");
            }

            s_click = click;

            foreach (MonoBehaviour b in behaviours)
            {
                Send(b, "OnGUI");
            }

            s_click = null;
        }

        /// <summary>
        /// Calls a message method by name, as Unity does, while the object is alive.
        /// </summary>
        internal static void Send(Component component, string message)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            if (method != null && objects.Contains(component.gameObject))
            {
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }
}
