// Stand-in of the Unity engine (UnityEngine): WWW for file:// urls, and coroutine yield instructions.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { public WaitForSeconds(float seconds) { } }

    // reads local files only ("file://" urls); other urls give an error
    public class WWW : IDisposable
    {
        byte[] m_Bytes;
        public WWW(string url)
        {
            this.url = url;
            string p = url ?? "";
            if (p.StartsWith("file://")) p = p.Substring(7);
            else { error = "network access is not available"; m_Bytes = new byte[0]; return; }
            if (File.Exists(p)) m_Bytes = File.ReadAllBytes(p);
            else { error = "file not found: " + p; m_Bytes = new byte[0]; }
        }
        public string url { get; private set; }
        public string error { get; private set; }
        public Texture2D texture { get { var t = new Texture2D(2, 2); if (m_Bytes.Length > 0) t.LoadImage(m_Bytes); return t; } }
        public void LoadImageIntoTexture(Texture2D tex) { if (tex != null && m_Bytes.Length > 0) tex.LoadImage(m_Bytes); }
        public void Dispose() { }
    }
}
