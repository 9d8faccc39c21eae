// Stand-in for the Unity engine (not rebuilt): the drawing kinds (Renderer, Material, Shader, Texture, Camera, Sprite, Canvas, Font ...) as plain data; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        bool m_Instanced;

        // A copy shares the materials until it asks for its own.
        internal override void OnCloned()
        {
            m_Instanced = false;
        }

        public bool enabled { get; set; } = true;

        // The renderer's own materials: on first use copies of the shared ones are made for this
        // renderer alone, as Unity does.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new[] { new Material(Shader.Find("Diffuse")) };
                Instance();
                return m_Materials[0];
            }
            set
            {
                sharedMaterial = value;
                m_Instanced = true;
            }
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return (Material[])m_Materials.Clone();
            }
        }

        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null)
                {
                    Material copy = new Material(m_Materials[i]);
                    copy.name = m_Materials[i].name + " (Instance)";
                    m_Materials[i] = copy;
                }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length == 0 ? null : m_Materials[0]; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                m_Instanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                m_Instanced = false;
            }
        }

        // The object's box in world space: its transform's scale around its position.
        public Bounds bounds
        {
            // Unity gives the world box of the drawn mesh. Here the mesh is ignored and the box
            // comes from the transform's scale alone, so a MeshFilter's vertices never change it.
            get { return Physics.WorldBox(transform, Vector3.zero, Vector3.one); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; }
        public float startWidth { get; set; }
        public float endWidth { get; set; }
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> m_Positions = new List<Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            while (m_Positions.Count <= index) m_Positions.Add(Vector3.zero);
            m_Positions[index] = position;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];

        // Bounds are only needed for drawing, which does not happen here.
        public void RecalculateBounds()
        {
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, float> kv in source.m_Floats) m_Floats[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, Color> kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, Texture> kv in source.m_Textures) m_Textures[kv.Key] = kv.Value;
            mainTextureOffset = source.mainTextureOffset;
        }

        internal override Object CloneObject()
        {
            return new Material(this);
        }

        public Shader shader { get; set; }
        public Vector2 mainTextureOffset { get; set; }

        public Color color
        {
            get
            {
                Color v;
                return m_Colors.TryGetValue("_Color", out v) ? v : Color.white;
            }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get
            {
                Texture v;
                return m_Textures.TryGetValue("_MainTex", out v) ? v : null;
            }
            set { SetTexture("_MainTex", value); }
        }

        public void SetFloat(string propertyName, float value)
        {
            m_Floats[propertyName] = value;
        }

        public void SetColor(string propertyName, Color value)
        {
            m_Colors[propertyName] = value;
        }

        public void SetTexture(string propertyName, Texture value)
        {
            m_Textures[propertyName] = value;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, float> s_GlobalFloats = new Dictionary<string, float>();

        Shader(string name)
        {
            this.name = name;
        }

        // Any name answers with a shader of that name (there is no shader code here).
        public static Shader Find(string name)
        {
            // Unity gives null for a name it has no shader for. Here only a null name gives null,
            // and a destroyed shader is replaced by a new one of the same name.
            if (name == null) return null;
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s) || !s)
            {
                s = new Shader(name);
                s_Shaders[name] = s;
            }
            return s;
        }

        public static void SetGlobalFloat(string propertyName, float value)
        {
            s_GlobalFloats[propertyName] = value;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;

        // The blank texture Resources.Load gives for a picture the game names (there is no art).
        internal Texture2D()
            : this(2, 2)
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = Math.Max(0, width);
            this.height = Math.Max(0, height);
            m_Pixels = new Color[this.width * this.height];
        }

        /// <summary>
        /// Unity uploads the pixels to the graphics card here. In this stub the call does nothing,
        /// and EncodeToPNG reads the pixel array directly.
        /// </summary>
        public void Apply()
        {
        }

        // Nothing is drawn, so a screen read gives black pixels.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int px = destX + x, py = destY + y;
                    if (px >= 0 && py >= 0 && px < width && py < height) m_Pixels[py * width + px] = Color.black;
                }
        }

        // The pixels as a PNG file.
        public byte[] EncodeToPNG()
        {
            return Png.Encode(width, height, m_Pixels);
        }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_Cameras = new List<Camera>();

        public Camera()
        {
            s_Cameras.Add(this);
        }

        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                s_Cameras.RemoveAll(c => c.m_Destroyed);
                foreach (Camera c in s_Cameras)
                    if (c.m_GameObject != null && c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        // The camera's part of the screen in pixels.
        Rect PixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        // An orthographic view along +z: world units per screen pixel are the orthographic height
        // spread over the camera's pixel height, centred on the camera's position.
        float UnitsPerPixel
        {
            get
            {
                float h = PixelRect.height;
                return h <= 0f ? 0f : orthographicSize * 2f / h;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Every camera is treated as orthographic, unrotated and looking along +z, while Unity
            // also honours perspective and the camera's rotation. For example, with the
            // full-screen rect on an 800x600 screen and orthographicSize 5, k is 10/600 world
            // units a pixel. Screen point (400, 300) then lands on the camera's own x and y, and
            // (700, 300) lies 5 units to its right.
            Rect pr = PixelRect;
            float k = UnitsPerPixel;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - pr.x - pr.width / 2f) * k, p.y + (position.y - pr.y - pr.height / 2f) * k, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect pr = PixelRect;
            float k = UnitsPerPixel;
            Vector3 p = transform.position;
            // A zero-height view gives k of zero. Rather than divide by it, every world point maps
            // to the centre of the camera's rect.
            if (k == 0f) return new Vector3(pr.x + pr.width / 2f, pr.y + pr.height / 2f, position.z - p.z);
            return new Vector3(pr.x + pr.width / 2f + (position.x - p.x) / k, pr.y + pr.height / 2f + (position.y - p.y) / k, position.z - p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Rect pr = PixelRect;
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(pr.width == 0f ? 0f : (s.x - pr.x) / pr.width, pr.height == 0f ? 0f : (s.y - pr.y) / pr.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Rect pr = PixelRect;
            return ScreenToWorldPoint(new Vector3(pr.x + position.x * pr.width, pr.y + position.y * pr.height, position.z));
        }

        // A ray from the screen point straight into the view.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
        }
    }

    public sealed class Font : Object
    {
        readonly Dictionary<long, CharacterInfo> m_Characters = new Dictionary<long, CharacterInfo>();

        public Font(string name)
        {
            this.name = name;
        }

        // The glyphs the font holds; setting null empties it.
        public CharacterInfo[] characterInfo
        {
            get { return new List<CharacterInfo>(m_Characters.Values).ToArray(); }
            set
            {
                m_Characters.Clear();
                if (value != null)
                    foreach (CharacterInfo ci in value)
                        m_Characters[Key((char)ci.index, ci.size, ci.style)] = ci;
            }
        }

        // What the font has been asked for, call by call ("size style \"characters\""), for the host to read.
        public readonly List<string> requests = new List<string>();

        static long Key(char c, int size, FontStyle style)
        {
            return ((long)c << 24) | ((long)(size & 0xFFFF) << 8) | (long)style;
        }

        // Makes glyph entries for the characters at that size and style: a plain box layout, since
        // nothing is drawn (wide characters a full em, others half).
        public void RequestCharactersInTexture(string characters, int size, FontStyle style)
        {
            if (characters == null) return;
            requests.Add(size + " " + style + " \"" + characters + "\"");
            foreach (char c in characters)
            {
                long key = Key(c, size, style);
                if (m_Characters.ContainsKey(key)) continue;
                CharacterInfo ci = new CharacterInfo();
                ci.index = c;
                ci.size = size;
                ci.style = style;
                ci.width = c < 0x2E80 ? size / 2f : size;
                m_Characters[key] = ci;
            }
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            return m_Characters.TryGetValue(Key(ch, size, style), out info);
        }
    }

    public struct CharacterInfo
    {
        public int index;
        public float width;
        public int size;
        public FontStyle style;
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    // A minimal PNG writer for Texture2D.EncodeToPNG (RGBA, zlib-compressed).
    static class Png
    {
        static uint[] s_Crc;

        internal static byte[] Encode(int width, int height, Color[] pixels)
        {
            System.IO.MemoryStream raw = new System.IO.MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw.WriteByte(Byte(c.r));
                    raw.WriteByte(Byte(c.g));
                    raw.WriteByte(Byte(c.b));
                    raw.WriteByte(Byte(c.a));
                }
            }
            byte[] data = raw.ToArray();
            System.IO.MemoryStream z = new System.IO.MemoryStream();
            using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true))
                zs.Write(data, 0, data.Length);
            System.IO.MemoryStream png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            BigEndian(ihdr, 0, width);
            BigEndian(ihdr, 4, height);
            ihdr[8] = 8;
            ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte Byte(float v)
        {
            return (byte)Math.Round(Mathf.Clamp01(v) * 255f);
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(System.IO.Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            BigEndian(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            BigEndian(crc, 0, (int)Crc(body));
            s.Write(crc, 0, 4);
        }

        static uint Crc(byte[] b)
        {
            if (s_Crc == null)
            {
                s_Crc = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    s_Crc[n] = c;
                }
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte x in b) crc = s_Crc[(crc ^ x) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
