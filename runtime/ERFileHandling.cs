using System.IO;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // Backup folder and texture file helpers.
    public static class ERFileHandling
    {
        // Backup folder, relative to the current directory (starts with "/").
        public static string backupFolder { get { return "/" + EROperations.OOCCCDDCQO + "Backup Data"; } }

        // Absolute path of the backup folder (created when missing).
        public static string GetBackupFolder()
        {
            string path = (Directory.GetCurrentDirectory() + backupFolder).Replace("\\", "/");
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            return path;
        }

        // Creates the folder (and its parents) when missing.
        public static void CheckTerrainBackupFolder(string folder)
        {
            if (string.IsNullOrEmpty(folder)) return;
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
        }

        // Writes the texture as an image file.
        public static void SaveTexture2D(string path, Texture2D tex)
        {
            if (tex == null) return;
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(path, tex.EncodeToPNG());
        }

        // Reads an image file written by SaveTexture2D into a texture of the given size; null when the file is missing.
        public static Texture2D LoadTexture2D(string path, int width, int height)
        {
            if (!File.Exists(path)) return null;
            Texture2D tex = new Texture2D(width, height, TextureFormat.RGBA32, true);
            tex.LoadImage(File.ReadAllBytes(path));
            return tex;
        }
    }
}
