/*
 * Stand-in for Unity's cameras, sprites, sound, GUI, settings and asset loading (Camera, Sprite,
 * Texture2D, SpriteRenderer, Resources, PlayerPrefs, AudioSource, ParticleSystem, Canvas, Font,
 * GUI and the rest below); Unity does not run here. Nothing is drawn or heard: each keeps the
 * state that the scripts set, sounds played are written to PlayerLoop.Output, and GUI labels are
 * kept for the frame. Resources reads the Resources folder beside the program: .txt as TextAsset,
 * .png as Texture2D or Sprite at 100 pixels a unit, .wav as AudioClip.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// The first enabled camera on an active object.
        /// </summary>
        public static Camera main
        {
            // Any enabled camera on an active object is taken, in creation order; Unity's
            // Camera.main returns only a camera tagged MainCamera.
            get
            {
                foreach (GameObject g in GameObject.all)
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled && g.activeInHierarchy) return c;
                }
                return null;
            }
        }

        float Width
        {
            get { return orthographicSize * 2f * Screen.width / Screen.height; }
        }

        /// <summary>
        /// Every camera is handled as orthographic and unrotated here; Unity also takes the
        /// camera's projection and rotation into account.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * Width, c.y + (p.y / Screen.height - 0.5f) * orthographicSize * 2f, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / Width + 0.5f) * Screen.width, ((p.y - c.y) / (orthographicSize * 2f) + 0.5f) * Screen.height, p.z - c.z);
        }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.name = texture.name;
            s.bounds = new Bounds(new Vector3(rect.width / 100f, rect.height / 100f, 0f));
            return s;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
        public bool enabled = true;

        public Bounds bounds
        {
            get
            {
                // Only the sprite size times the object's own localScale: parent scale and
                // rotation are ignored, where Unity gives world-space bounds with a center.
                Vector3 s = sprite.bounds.size, scale = transform.localScale;
                return new Bounds(new Vector3(s.x * scale.x, s.y * scale.y, s.z * scale.z));
            }
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            if (clip != null) PlayerLoop.Output.WriteLine("sound: " + clip.name);
        }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public float remainingLifetime { get; set; }
        }

        const int count = 8;
        const float lifetime = 1.5f;

        /// <summary>
        /// Each particle runs down its lifetime and starts again, the eight of them staggered.
        /// </summary>
        public int GetParticles(Particle[] particles)
        {
            // Up to eight particles are always reported, whatever was emitted or whether the
            // system plays; Unity returns only the particles that are alive.
            int n = Math.Min(count, particles.Length);
            for (int i = 0; i < n; i++)
                particles[i].remainingLifetime = lifetime - (Time.time + i * lifetime / count) % lifetime;
            return n;
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1f;

        public void SetAlpha(float a)
        {
            alpha = a;
        }

        public float GetAlpha()
        {
            return alpha;
        }
    }

    public class BoxCollider2D : Component
    {
    }

    public struct CharacterInfo
    {
        public int advance;
    }

    /// <summary>
    /// Every character advances half the font size.
    /// </summary>
    public class Font : Object
    {
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo();
            // Always true; Unity returns false for a character not yet in the font texture.
            info.advance = size / 2;
            return true;
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// The labels drawn this frame.
        /// </summary>
        public static List<string> labels { get; } = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            // Position and style are ignored and nothing is drawn; only the text is kept.
            labels.Add(text);
        }
    }

    /// <summary>
    /// Kept in a file, one key and value a line, so settings last between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != path)
                {
                    loadedFrom = path;
                    values = new Dictionary<string, string>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            string[] kv = line.Split('\t', 2);
                            if (kv.Length == 2) values[kv[0]] = kv[1];
                        }
                    }
                }
                return values;
            }
        }

        static void Save()
        {
            File.WriteAllLines(path, Values.Select(kv => kv.Key + "\t" + kv.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            int i;
            return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Every set rewrites the whole file; Unity holds changes in memory until
            // PlayerPrefs.Save or quitting.
            Save();
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }
    }

    public static class Resources
    {
        static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// Prefabs are not files here: the program registers a builder that makes each copy.
        /// </summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            GameObject prefab = new GameObject(Path.GetFileName(path));
            GameObject.all.Remove(prefab);
            prefab.prefabBuilder = build;
            prefabs[path] = prefab;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab)) return prefab;

            string file = Path.Combine(root, path);
            Object asset = null;
            // The first file found, .txt, then .wav, then .png, is taken whatever type was asked
            // for; Unity loads the asset of the requested type.
            if (File.Exists(file + ".txt"))
            {
                asset = new TextAsset(File.ReadAllText(file + ".txt"));
            }
            else if (File.Exists(file + ".wav"))
            {
                asset = new AudioClip();
            }
            else if (File.Exists(file + ".png"))
            {
                byte[] header = new byte[24];
                using (FileStream s = File.OpenRead(file + ".png"))
                    s.ReadExactly(header);
                Texture2D texture = new Texture2D(BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20)));
                texture.name = path;
                asset = systemTypeInstance == typeof(Sprite)
                    ? Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f))
                    : texture;
            }
            if (asset != null && asset.name == string.Empty) asset.name = Path.GetFileName(path);
            return asset;
        }

        /// <summary>
        /// Every asset in a folder, in file name order.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(root, path);
            if (!Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder)
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(path + "/" + Path.GetFileNameWithoutExtension(f), typeof(T)) as T)
                .Where(a => a != null)
                .ToArray();
        }
    }
}
