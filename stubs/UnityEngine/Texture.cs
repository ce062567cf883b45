// Stand-in of the Unity engine (UnityEngine): textures, materials and text assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4 }

    public class Texture : Object
    {
        [SerializeField] internal int m_Width, m_Height;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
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
        public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    if (j * blockWidth + i < colors.Length) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public Color32[] GetPixels32() { var r = new Color32[m_Pixels.Length]; for (int i = 0; i < r.Length; i++) r[i] = m_Pixels[i]; return r; }
        /// <summary>
        /// Apply does nothing here, while Unity uploads the pixel changes to the GPU; in this stub
        /// only the pixel array ever holds them.
        /// </summary>
        public void Apply() { }
        public bool Resize(int width, int height)
        {
            m_Width = Math.Max(1, width); m_Height = Math.Max(1, height);
            m_Pixels = new Color[m_Width * m_Height];
            return true;
        }

        // the stand-in's image file: "RAWRGBA <w> <h>\n" then w*h*4 bytes (rows from the bottom)
        const string Magic = "RAWRGBA";
        /// <summary>
        /// Despite its name, this stub writes no PNG data, unlike Unity, which returns PNG-encoded
        /// bytes; the output is the raw format described above, and only LoadImage here reads it
        /// back.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            var ms = new MemoryStream();
            byte[] head = Encoding.ASCII.GetBytes(Magic + " " + m_Width + " " + m_Height + "\n");
            ms.Write(head, 0, head.Length);
            foreach (Color32 c in GetPixels32()) { ms.WriteByte(c.r); ms.WriteByte(c.g); ms.WriteByte(c.b); ms.WriteByte(c.a); }
            return ms.ToArray();
        }
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        /// <summary>
        /// markNonReadable is ignored here, while Unity drops the readable CPU copy when it is
        /// true; Unity also decodes PNG and JPG data, which this stub never does.
        /// </summary>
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
        public Material(Material source) { CopyPropertiesFromMaterial(source); m_ShaderName = source.m_ShaderName; name = source.name; }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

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
        /// <summary>
        /// Reports _Color and _MainTex as present on every material, whatever was set, while Unity
        /// answers from the material's shader.
        /// </summary>
        public bool HasProperty(string n) { return m_TexNames.Contains(n) || m_ColorNames.Contains(n) || m_FloatNames.Contains(n) || m_VecNames.Contains(n) || n == "_Color" || n == "_MainTex"; }
        public void SetTexture(string n, Texture t) { Set(m_TexNames, m_Textures, n, t); }
        public Texture GetTexture(string n) { return Get(m_TexNames, m_Textures, n, null); }
        public void SetColor(string n, Color c) { Set(m_ColorNames, m_Colors, n, c); }
        public Color GetColor(string n) { return Get(m_ColorNames, m_Colors, n, Color.white); }
        public void SetFloat(string n, float f) { Set(m_FloatNames, m_Floats, n, f); }
        public float GetFloat(string n) { return Get(m_FloatNames, m_Floats, n, 0f); }
        public void SetVector(string n, Vector4 v) { Set(m_VecNames, m_Vectors, n, v); }
        public Vector4 GetVector(string n) { return Get(m_VecNames, m_Vectors, n, Vector4.zero); }
        public void SetTextureScale(string n, Vector2 s) { Vector4 v = GetVector(n + "_ST~"); SetVector(n + "_ST~", new Vector4(s.x, s.y, v.z, v.w)); }
        public void CopyPropertiesFromMaterial(Material m)
        {
            m_TexNames = new List<string>(m.m_TexNames); m_Textures = new List<Texture>(m.m_Textures);
            m_ColorNames = new List<string>(m.m_ColorNames); m_Colors = new List<Color>(m.m_Colors);
            m_FloatNames = new List<string>(m.m_FloatNames); m_Floats = new List<float>(m.m_Floats);
            m_VecNames = new List<string>(m.m_VecNames); m_Vectors = new List<Vector4>(m.m_Vectors);
        }
    }

    public class TextAsset : Object
    {
        [SerializeField] byte[] m_Bytes = new byte[0];
        public TextAsset() { }
        internal static TextAsset FromBytes(byte[] b) { var t = new TextAsset(); t.m_Bytes = b; return t; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public override string ToString() { return text; }
    }
}
