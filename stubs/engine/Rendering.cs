// Stand-ins for UnityEngine's textures, materials, shaders, sprites, renderers, fonts and particle
// systems: they keep their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Format and mip chain are ignored; only the size is kept.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        // Keeps nothing of the pixels; a PNG's size is read from its header.
        public bool LoadImage(byte[] data)
        {
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            // Returns true for any data, where Unity returns false for data it cannot decode; a
            // JPEG or unreadable input leaves the size as it was constructed.
            return true;
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Shader : Object
    {
        // Every shader exists here; it draws nothing.
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        Shader shader_;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();

        public Texture mainTexture
        {
            get { object v; return props.TryGetValue("_MainTex", out v) ? (Texture)v : null; }
            set { props["_MainTex"] = value; }
        }

        public Material() { }
        public Material(Shader shader) { shader_ = shader; }

        public Shader shader
        {
            get { return shader_ ?? (shader_ = Shader.Find("Default")); }
            set { shader_ = value; }
        }

        // Every property exists on every shader here; values are kept.
        public bool HasProperty(string name) { return true; }
        public float GetFloat(string name) { object v; return props.TryGetValue(name, out v) ? (float)v : 0f; }
        public void SetFloat(string name, float value) { props[name] = value; }
        public void SetColor(string name, Color value) { props[name] = value; }
        public void SetVector(string name, Vector4 value) { props[name] = value; }
        public void SetTexture(string name, Texture value) { props[name] = value; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        Vector2 pivot; // normalized

        // At 100 pixels per unit, around the pivot.
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width / 100f, rect.height / 100f, 0f);
                return new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f), size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = pivot;
            return s;
        }
    }

    public class Renderer : Component
    {
        Material material_;
        public bool enabled = true;

        public Material material
        {
            // A renderer with no material gets a new empty one on first read and keeps it, where
            // Unity's getter hands back a per-renderer copy of the shared material.
            get { return material_ ?? (material_ = new Material()); }
            set { material_ = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Font : Object
    {
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        public float startSpeed = 5f;
        public void Play() { }
    }
}
