// Stand-in for the Unity engine's built-in components and assets: Camera (screen pixels to world
// units, 100 to 1), Physics2D over 2D box colliders, Animator integer parameters, AudioSource and
// AudioClip (a played clip is printed), Texture2D (a blank picture: the renderer is not rebuilt),
// Sprite, TextAsset and Resources (text files beside the game's build).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public const float PixelsPerUnit = 100f;
        static Camera _main;

        public static Camera main { get { return _main ?? (_main = new Camera()); } }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return new Vector3(position.x / PixelsPerUnit, position.y / PixelsPerUnit, position.z); }

        public Vector3 WorldToScreenPoint(Vector3 position) { return new Vector3(position.x * PixelsPerUnit, position.y * PixelsPerUnit, position.z); }
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool Contains(Vector2 point) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal override bool Contains(Vector2 point)
        {
            Vector3 c = transform.position;
            Vector3 s = transform.lossyScale;
            float hx = size.x * s.x / 2f, hy = size.y * s.y / 2f;
            return point.x >= c.x + offset.x - hx && point.x < c.x + offset.x + hx && point.y >= c.y + offset.y - hy && point.y < c.y + offset.y + hy;
        }
    }

    public static class Physics2D
    {
        /// <summary>The enabled collider under the point on an active object, the lowest z first.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D best = null;
            foreach (GameObject root in EngineHost.roots.ToArray())
            {
                foreach (Collider2D c in root.GetComponentsInChildren<Collider2D>())
                {
                    if (c.enabled && c.Contains(point) && (best == null || c.transform.position.z < best.transform.position.z)) best = c;
                }
            }
            return best;
        }
    }

    public class Animator : Behaviour
    {
        // Each copy has its own parameters: Instantiate does not share them with the prefab.
        [System.NonSerialized] public Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) { integers[name] = value; }

        public int GetInteger(string name) { return integers.TryGetValue(name, out int v) ? v : 0; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip audioClip) { Debug.Log("sound: " + (audioClip == null ? "none" : audioClip.name)); }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        /// <summary>The blank picture's bytes: nothing was drawn.</summary>
        public byte[] EncodeToJPG() { return new byte[0]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = "picture" };
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.txt beside the build as a TextAsset.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".txt");
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
            return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
        }
    }
}
