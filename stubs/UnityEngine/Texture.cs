// Stand-in of the Unity engine (UnityEngine): textures, materials, shaders and text assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RGBAFloat = 20 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Texture : Object
    {
        [SerializeField] internal int m_Width, m_Height;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        [SerializeField] Color[] m_Pixels;
        [SerializeField] TextureFormat m_Format;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            m_Width = Math.Max(1, width); m_Height = Math.Max(1, height); m_Format = textureFormat;
            m_Pixels = new Color[m_Width * m_Height];
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = new Color(0.8f, 0.8f, 0.8f, 1f);
        }
        Texture2D() { m_Pixels = new Color[0]; }
        public TextureFormat format { get { return m_Format; } }
        public int mipmapCount { get { return 1; } }
        public bool isReadable { get { return true; } }
        public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.SetPixels(Fill(16, Color.white)); return t; } }
        public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); t.SetPixels(Fill(16, Color.black)); return t; } }
        static Color[] Fill(int n, Color c) { var a = new Color[n]; for (int i = 0; i < n; i++) a[i] = c; return a; }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }
        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = c;
        }
        public Color GetPixelBilinear(float u, float v) { return GetPixel(Mathf.FloorToInt(Mathf.Repeat(u, 1f) * m_Width), Mathf.FloorToInt(Mathf.Repeat(v, 1f) * m_Height)); }
        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
        public Color[] GetPixels(int miplevel) { return GetPixels(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
            return r;
        }
        public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }
        public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    if (j * blockWidth + i < colors.Length) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel) { SetPixels(x, y, blockWidth, blockHeight, colors); }
        public Color32[] GetPixels32() { var r = new Color32[m_Pixels.Length]; for (int i = 0; i < r.Length; i++) r[i] = m_Pixels[i]; return r; }
        public void SetPixels32(Color32[] colors) { for (int i = 0; i < colors.Length && i < m_Pixels.Length; i++) m_Pixels[i] = colors[i]; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int width, int height)
        {
            m_Width = Math.Max(1, width); m_Height = Math.Max(1, height);
            m_Pixels = new Color[m_Width * m_Height];
            return true;
        }
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { m_Format = format; return Resize(width, height); }
        public void Reinitialize(int width, int height) { Resize(width, height); }
        public void Compress(bool highQuality) { }
        public void ReadPixels(Rect source, int destX, int destY) { }

        // the stand-in's image file: "RAWRGBA <w> <h>\n" then w*h*4 bytes (rows from the bottom)
        const string Magic = "RAWRGBA";
        public byte[] EncodeToPNG()
        {
            var ms = new MemoryStream();
            byte[] head = Encoding.ASCII.GetBytes(Magic + " " + m_Width + " " + m_Height + "\n");
            ms.Write(head, 0, head.Length);
            foreach (Color32 c in GetPixels32()) { ms.WriteByte(c.r); ms.WriteByte(c.g); ms.WriteByte(c.b); ms.WriteByte(c.a); }
            return ms.ToArray();
        }
        public byte[] EncodeToJPG() { return EncodeToPNG(); }
        public byte[] EncodeToJPG(int quality) { return EncodeToPNG(); }
        public byte[] EncodeToTGA() { return EncodeToPNG(); }
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null) return false;
            int nl = Array.IndexOf(data, (byte)'\n');
            string head = nl > 0 && nl < 64 ? Encoding.ASCII.GetString(data, 0, nl) : "";
            string[] p = head.Split(' ');
            if (p.Length == 3 && p[0] == Magic && int.TryParse(p[1], out int w) && int.TryParse(p[2], out int h) && data.Length >= nl + 1 + w * h * 4)
            {
                Resize(w, h);
                for (int i = 0; i < w * h; i++)
                {
                    int o = nl + 1 + i * 4;
                    m_Pixels[i] = new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]);
                }
                return true;
            }
            // another image format: the stand-in decodes none; a blank placeholder
            Resize(2, 2);
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white;
            return true;
        }
        public void LoadRawTextureData(byte[] data) { }
        public byte[] GetRawTextureData() { return EncodeToPNG(); }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
        public static RenderTexture active { get; set; }
        public bool Create() { return true; }
        public void Release() { }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        Shader() { }
        // any shader name is known to the stand-in
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!shaders.TryGetValue(name, out Shader s)) { s = new Shader(); s.name = name; shaders[name] = s; }
            return s;
        }
        public static int PropertyToID(string name) { return name == null ? 0 : name.GetHashCode(); }
        public int renderQueue { get { return 2000; } }
        public bool isSupported { get { return true; } }
    }

    public class Material : Object
    {
        [SerializeField] string m_ShaderName = "Standard";
        [SerializeField] List<string> m_TexNames = new List<string>();
        [SerializeField] List<Texture> m_Textures = new List<Texture>();
        [SerializeField] List<string> m_ColorNames = new List<string>();
        [SerializeField] List<Color> m_Colors = new List<Color>();
        [SerializeField] List<string> m_FloatNames = new List<string>();
        [SerializeField] List<float> m_Floats = new List<float>();
        [SerializeField] List<string> m_VecNames = new List<string>();
        [SerializeField] List<Vector4> m_Vectors = new List<Vector4>();

        Material() { }
        public Material(Shader shader) { m_ShaderName = shader != null ? shader.name : "Standard"; }
        public Material(Material source) { CopyPropertiesFromMaterial(source); m_ShaderName = source.m_ShaderName; name = source.name; }
        public Shader shader { get { return Shader.Find(m_ShaderName); } set { m_ShaderName = value != null ? value.name : "Standard"; } }
        public int renderQueue { get; set; } = 2000;
        public string[] shaderKeywords { get; set; } = new string[0];
        public bool enableInstancing { get; set; }
        public int passCount { get { return 1; } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        static void Set<T>(List<string> names, List<T> values, string n, T v)
        {
            int i = names.IndexOf(n);
            if (i < 0) { names.Add(n); values.Add(v); } else values[i] = v;
        }
        static T Get<T>(List<string> names, List<T> values, string n, T def)
        {
            int i = names.IndexOf(n);
            return i < 0 ? def : values[i];
        }
        public bool HasProperty(string n) { return m_TexNames.Contains(n) || m_ColorNames.Contains(n) || m_FloatNames.Contains(n) || m_VecNames.Contains(n) || n == "_Color" || n == "_MainTex"; }
        public bool HasProperty(int id) { return true; }
        public void SetTexture(string n, Texture t) { Set(m_TexNames, m_Textures, n, t); }
        public Texture GetTexture(string n) { return Get(m_TexNames, m_Textures, n, null); }
        public void SetColor(string n, Color c) { Set(m_ColorNames, m_Colors, n, c); }
        public Color GetColor(string n) { return Get(m_ColorNames, m_Colors, n, Color.white); }
        public void SetFloat(string n, float f) { Set(m_FloatNames, m_Floats, n, f); }
        public float GetFloat(string n) { return Get(m_FloatNames, m_Floats, n, 0f); }
        public void SetInt(string n, int v) { SetFloat(n, v); }
        public int GetInt(string n) { return (int)GetFloat(n); }
        public void SetVector(string n, Vector4 v) { Set(m_VecNames, m_Vectors, n, v); }
        public Vector4 GetVector(string n) { return Get(m_VecNames, m_Vectors, n, Vector4.zero); }
        public void SetTextureScale(string n, Vector2 s) { Vector4 v = GetVector(n + "_ST~"); SetVector(n + "_ST~", new Vector4(s.x, s.y, v.z, v.w)); }
        public Vector2 GetTextureScale(string n) { int i = m_VecNames.IndexOf(n + "_ST~"); return i < 0 ? Vector2.one : (Vector2)m_Vectors[i]; }
        public void SetTextureOffset(string n, Vector2 o) { Vector4 v = GetVector(n + "_ST~"); if (m_VecNames.IndexOf(n + "_ST~") < 0) v = new Vector4(1, 1, 0, 0); SetVector(n + "_ST~", new Vector4(v.x, v.y, o.x, o.y)); }
        public Vector2 GetTextureOffset(string n) { Vector4 v = GetVector(n + "_ST~"); return new Vector2(v.z, v.w); }
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
        public bool IsKeywordEnabled(string k) { return false; }
        public void CopyPropertiesFromMaterial(Material m)
        {
            m_TexNames = new List<string>(m.m_TexNames); m_Textures = new List<Texture>(m.m_Textures);
            m_ColorNames = new List<string>(m.m_ColorNames); m_Colors = new List<Color>(m.m_Colors);
            m_FloatNames = new List<string>(m.m_FloatNames); m_Floats = new List<float>(m.m_Floats);
            m_VecNames = new List<string>(m.m_VecNames); m_Vectors = new List<Vector4>(m.m_Vectors);
        }
        public void SetPass(int pass) { }
    }

    public class TextAsset : Object
    {
        [SerializeField] byte[] m_Bytes = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal static TextAsset FromBytes(byte[] b) { var t = new TextAsset(); t.m_Bytes = b; return t; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
        public override string ToString() { return text; }
    }

    public class Sprite : Object { public Texture2D texture { get; set; } public Rect rect { get; set; } }
    public class Cubemap : Texture { }
    public class PhysicMaterial : Object { }
    public class AnimationCurve
    {
        public Keyframe[] keys { get; set; } = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public int length { get { return keys.Length; } }
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            return keys[keys.Length - 1].value;
        }
        public int AddKey(float time, float value) { var l = new List<Keyframe>(keys) { new Keyframe(time, value) }; l.Sort((a, b) => a.time.CompareTo(b.time)); keys = l.ToArray(); return l.FindIndex(k => k.time == time); }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) { return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd)); }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) { return Linear(timeStart, valueStart, timeEnd, valueEnd); }
    }
    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0; outTangent = 0; }
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }
}
