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
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }
        public int sortingLayerID { get; set; }

        // The renderer's own material: on first use a copy of the shared one is made for this renderer
        // alone, as Unity does.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new[] { new Material(Shader.Find("Diffuse")) };
                else if (!m_Instanced && m_Materials[0] != null)
                {
                    Material copy = new Material(m_Materials[0]);
                    copy.name = m_Materials[0].name + " (Instance)";
                    m_Materials[0] = copy;
                }
                m_Instanced = true;
                return m_Materials[0];
            }
            set
            {
                sharedMaterial = value;
                m_Instanced = true;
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

        public Material[] materials
        {
            get
            {
                Material first = material;
                return (Material[])m_Materials.Clone();
            }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                m_Instanced = true;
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

        public Bounds bounds
        {
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; }
        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public bool autodestruct { get; set; }
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> m_Positions = new List<Vector3>();

        public bool useWorldSpace { get; set; } = true;

        public void SetVertexCount(int count)
        {
            while (m_Positions.Count < count) m_Positions.Add(Vector3.zero);
            if (m_Positions.Count > count) m_Positions.RemoveRange(count, m_Positions.Count - count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= m_Positions.Count) SetVertexCount(index + 1);
            m_Positions[index] = position;
        }

        public void SetWidth(float start, float end)
        {
        }

        public void SetColors(Color start, Color end)
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            colors = new Color[0];
            triangles = new int[0];
        }

        public void RecalculateBounds()
        {
        }

        public void RecalculateNormals()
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
            mainTextureScale = source.mainTextureScale;
            renderQueue = source.renderQueue;
        }

        public Material(string contents)
        {
            name = "";
        }

        internal override Object CloneObject()
        {
            return new Material(this);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetFloat(string propertyName, float value)
        {
            m_Floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float v;
            return m_Floats.TryGetValue(propertyName, out v) ? v : 0f;
        }

        public void SetColor(string propertyName, Color value)
        {
            m_Colors[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            Color v;
            return m_Colors.TryGetValue(propertyName, out v) ? v : Color.white;
        }

        public void SetTexture(string propertyName, Texture value)
        {
            m_Textures[propertyName] = value;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture v;
            return m_Textures.TryGetValue(propertyName, out v) ? v : null;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            if (propertyName == "_MainTex") mainTextureOffset = offset;
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            if (propertyName == "_MainTex") mainTextureScale = scale;
        }

        public bool HasProperty(string propertyName)
        {
            return m_Floats.ContainsKey(propertyName) || m_Colors.ContainsKey(propertyName) || m_Textures.ContainsKey(propertyName);
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (KeyValuePair<string, float> kv in mat.m_Floats) m_Floats[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, Color> kv in mat.m_Colors) m_Colors[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, Texture> kv in mat.m_Textures) m_Textures[kv.Key] = kv.Value;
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

        public static float GetGlobalFloat(string propertyName)
        {
            float v;
            return s_GlobalFloats.TryGetValue(propertyName, out v) ? v : 0f;
        }

        public bool isSupported { get { return true; } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D()
            : this(2, 2)
        {
        }

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
            : this(width, height)
        {
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        public bool Resize(int width, int height)
        {
            this.width = Math.Max(0, width);
            this.height = Math.Max(0, height);
            m_Pixels = new Color[this.width * this.height];
            return true;
        }

        public Color GetPixel(int x, int y)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return Color.clear;
            return m_Pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            m_Pixels[y * width + x] = color;
        }

        public Color[] GetPixels()
        {
            return (Color[])m_Pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors != null && colors.Length == m_Pixels.Length) m_Pixels = (Color[])colors.Clone();
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        // Nothing is drawn, so a screen read gives blank pixels.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            ReadPixels(source, destX, destY);
        }

        // The pixels as a PNG file.
        public byte[] EncodeToPNG()
        {
            return Png.Encode(width, height, m_Pixels);
        }

        // Reads the size of a PNG image; the pixels stay blank (no decoder here).
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!Png.ReadSize(data, out w, out h)) return false;
            Resize(w, h);
            return true;
        }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
            : this(width, height, depth)
        {
        }

        public int depth { get; set; }
        public static RenderTexture active { get; set; }

        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        Default = 7
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; set; }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width, rect.height, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = pivot;
            s.name = texture == null ? "" : texture.name;
            return s;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return Create(texture, rect, pivot);
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public bool overrideSorting { get; set; }
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector3 anchoredPosition3D { get { return new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z); } set { anchoredPosition = value; } }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }

        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        public void SetSizeWithCurrentAnchors(RectTransform.Axis axis, float size)
        {
            Vector2 s = sizeDelta;
            if (axis == Axis.Horizontal) s.x = size;
            else s.y = size;
            sizeDelta = s;
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }
    }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_Cameras = new List<Camera>();

        public Camera()
        {
            s_Cameras.Add(this);
        }

        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public float aspect { get { return pixelRect.height == 0f ? 1f : pixelRect.width / pixelRect.height; } set { } }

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

        public static Camera[] allCameras
        {
            get
            {
                s_Cameras.RemoveAll(c => c.m_Destroyed);
                return s_Cameras.FindAll(c => c.m_GameObject != null && c.enabled && c.gameObject.activeInHierarchy).ToArray();
            }
        }

        // World units per screen pixel: the orthographic height spread over the camera's pixel height.
        float UnitsPerPixel
        {
            get
            {
                float h = pixelRect.height;
                return h <= 0f ? 0f : orthographicSize * 2f / h;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            float k = UnitsPerPixel;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - pr.x - pr.width / 2f) * k, p.y + (position.y - pr.y - pr.height / 2f) * k, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            float k = UnitsPerPixel;
            Vector3 p = transform.position;
            if (k == 0f) return new Vector3(pr.x + pr.width / 2f, pr.y + pr.height / 2f, position.z - p.z);
            return new Vector3(pr.x + pr.width / 2f + (position.x - p.x) / k, pr.y + pr.height / 2f + (position.y - p.y) / k, position.z - p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(pr.width == 0f ? 0f : (s.x - pr.x) / pr.width, pr.height == 0f ? 0f : (s.y - pr.y) / pr.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            return ScreenToWorldPoint(new Vector3(pr.x + position.x * pr.width, pr.y + position.y * pr.height, position.z));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            return new Vector3(pr.width == 0f ? 0f : (position.x - pr.x) / pr.width, pr.height == 0f ? 0f : (position.y - pr.y) / pr.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            return new Vector3(pr.x + position.x * pr.width, pr.y + position.y * pr.height, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, transform.forward);
        }

        public void Render()
        {
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public sealed class Font : Object
    {
        readonly Dictionary<long, CharacterInfo> m_Characters = new Dictionary<long, CharacterInfo>();

        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }

        public Material material { get; set; }
        public bool dynamic { get { return true; } }
        public int fontSize { get; set; } = 16;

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

        static long Key(char c, int size, FontStyle style)
        {
            return ((long)c << 24) | ((long)(size & 0xFFFF) << 8) | (long)style;
        }

        // Makes glyph entries for the characters at that size and style: a plain box layout, since nothing is drawn.
        public void RequestCharactersInTexture(string characters, int size, FontStyle style)
        {
            if (characters == null) return;
            int s = size <= 0 ? fontSize : size;
            foreach (char c in characters)
            {
                long key = Key(c, size, style);
                if (m_Characters.ContainsKey(key)) continue;
                CharacterInfo ci = new CharacterInfo();
                ci.index = c;
                ci.size = size;
                ci.style = style;
                ci.width = c < 0x2E80 ? s / 2f : s;
                ci.vert = new Rect(0f, 0f, ci.width, -s);
                ci.uv = new Rect(0f, 0f, 0f, 0f);
                m_Characters[key] = ci;
            }
        }

        public void RequestCharactersInTexture(string characters, int size)
        {
            RequestCharactersInTexture(characters, size, FontStyle.Normal);
        }

        public void RequestCharactersInTexture(string characters)
        {
            RequestCharactersInTexture(characters, 0, FontStyle.Normal);
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            return m_Characters.TryGetValue(Key(ch, size, style), out info);
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            return GetCharacterInfo(ch, out info, size, FontStyle.Normal);
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info)
        {
            return GetCharacterInfo(ch, out info, 0, FontStyle.Normal);
        }

        public bool HasCharacter(char c)
        {
            return true;
        }

        public delegate void FontTextureRebuildCallback();

        public FontTextureRebuildCallback textureRebuildCallback { get; set; }
    }

    public struct CharacterInfo
    {
        public int index;
        public Rect uv;
        public Rect vert;
        public float width;
        public int size;
        public FontStyle style;
        public bool flipped;
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    // A minimal PNG writer/reader for Texture2D (stored, uncompressed deflate blocks).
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
                    Color32 c = pixels[y * width + x];
                    raw.WriteByte(c.r);
                    raw.WriteByte(c.g);
                    raw.WriteByte(c.b);
                    raw.WriteByte(c.a);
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

        internal static bool ReadSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 80) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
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
