// Stand-in for Unity's drawing components and assets (Renderer, SpriteRenderer, MeshRenderer, LineRenderer,
// TextMesh, Material, Texture2D, Sprite, ParticleSystem). Nothing is drawn: they hold the state the scripts
// and the host read. Texture2D.LoadImage reads the size of PNG or JPEG data.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        Material _material;
        [NonSerialized] bool ownMaterial;

        /// <summary>This renderer's own material, made (or copied from the clone's original) on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    // Unity appends " (Instance)" to the copy's name; this stub keeps the source's
                    // name.
                    _material = _material == null ? new Material() : new Material(_material);
                    ownMaterial = true;
                }
                return _material;
            }
            set { _material = value; ownMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];

        public void SetVertexCount(int count) { Array.Resize(ref positions, Math.Max(0, count)); }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material() { name = "Material"; }

        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
    }

    public enum TextureFormat { ARGB32 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        /// <summary>Takes the size of PNG (IHDR) or JPEG (SOF0..SOF2) data; false, and the size kept, otherwise.</summary>
        public bool LoadImage(byte[] data)
        {
            // No pixels are decoded, unlike Unity's LoadImage: only width and height change.
            int w, h;
            if (!ImageSize(data, out w, out h))
                return false;
            width = w;
            height = h;
            return true;
        }

        /// <summary>
        /// Both bodies are empty: unlike Unity, no screen pixels are copied into the texture and
        /// Apply uploads nothing.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null)
                return false;
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (d.Length >= 24 && d.AsSpan(0, 8).SequenceEqual(png) && d[12] == 'I' && d[13] == 'H' && d[14] == 'D' && d[15] == 'R')
            {
                w = BigEndian(d, 16, 4);
                h = BigEndian(d, 20, 4);
                return w > 0 && h > 0;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
                return false;
            int i = 2;
            while (i + 3 < d.Length)
            {
                if (d[i] != 0xFF) return false;
                byte marker = d[i + 1];
                if (marker == 0xFF) { i++; continue; }
                if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
                if (marker == 0xD9 || marker == 0xDA) return false;
                int length = BigEndian(d, i + 2, 2);
                if (marker >= 0xC0 && marker <= 0xC2)
                {
                    if (i + 9 > d.Length) return false;
                    h = BigEndian(d, i + 5, 2);
                    w = BigEndian(d, i + 7, 2);
                    return w > 0 && h > 0;
                }
                i += 2 + length;
            }
            return false;
        }

        static int BigEndian(byte[] d, int at, int count)
        {
            int v = 0;
            for (int k = 0; k < count; k++)
                v = (v << 8) | d[at + k];
            return v;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored, unlike Unity, whose sprite keeps them.
            return new Sprite { texture = texture, name = texture != null ? texture.name : "" };
        }
    }

    /// <summary>
    /// Plays when enabled for <see cref="duration"/> seconds of scaled time (forever when <see cref="loop"/>);
    /// its particles live <see cref="startLifetime"/> seconds after emission stops.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public float startLifetime = 1f;
        public bool loop;
        [NonSerialized] bool started;
        [NonSerialized] float startTime;
        [NonSerialized] float stopTime = float.NaN;

        /// <summary>
        /// This plays on every enable, which Unity does only when playOnAwake is set (its default).
        /// </summary>
        void OnEnable() { Play(); }

        public void Play()
        {
            started = true;
            startTime = Time.time;
            stopTime = float.NaN;
        }

        /// <summary>Stops emitting; particles already out finish their lifetime.</summary>
        public void Stop(bool withChildren = true)
        {
            if (isPlaying)
                stopTime = Time.time;
            if (withChildren)
                foreach (ParticleSystem child in Children())
                    child.Stop(false);
        }

        public bool isPlaying
        {
            get { return started && float.IsNaN(stopTime) && (loop || Time.time - startTime < duration); }
        }

        public bool IsAlive(bool withChildren = true)
        {
            if (Alive())
                return true;
            if (withChildren)
                foreach (ParticleSystem child in Children())
                    if (child.Alive())
                        return true;
            return false;
        }

        bool Alive()
        {
            if (!started)
                return false;
            if (isPlaying)
                return true;
            float end = float.IsNaN(stopTime) ? startTime + duration : stopTime;
            return Time.time < end + startLifetime;
        }

        System.Collections.Generic.List<ParticleSystem> Children()
        {
            var found = new System.Collections.Generic.List<ParticleSystem>();
            Collect(transform, found);
            return found;
        }

        static void Collect(Transform parent, System.Collections.Generic.List<ParticleSystem> found)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                ParticleSystem p = child.GetComponent<ParticleSystem>();
                if (p != null)
                    found.Add(p);
                Collect(child, found);
            }
        }
    }
}
