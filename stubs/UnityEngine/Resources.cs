// Stand-in for the Unity engine (not rebuilt): loads placeholder assets from the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Tries path + ".png", ".wav", ".mat", ".txt", ".bytes" in that order; the same path gives the same object; none found gives null.</summary>
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object cached))
            {
                return cached;
            }
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Path.Combine(folder, path);
            Object result = null;
            if (File.Exists(file + ".png"))
            {
                // Unlike Unity, only width and height are read, from the PNG header, with no pixel
                // data; a .wav or .mat file also gives an empty object.
                result = LoadTexture(file + ".png");
            }
            else if (File.Exists(file + ".wav"))
            {
                result = new AudioClip();
            }
            else if (File.Exists(file + ".mat"))
            {
                result = new Material();
            }
            else if (File.Exists(file + ".txt"))
            {
                result = new TextAsset(File.ReadAllBytes(file + ".txt"));
            }
            else if (File.Exists(file + ".bytes"))
            {
                result = new TextAsset(File.ReadAllBytes(file + ".bytes"));
            }
            if (result == null)
            {
                return null;
            }
            result.name = Path.GetFileNameWithoutExtension(path);
            loaded[path] = result;
            return result;
        }

        private static Texture2D LoadTexture(string file)
        {
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(file))
            {
                stream.ReadExactly(header, 0, header.Length);
            }
            return new Texture2D(ReadBigEndian(header, 16), ReadBigEndian(header, 20));
        }

        private static int ReadBigEndian(byte[] bytes, int offset)
        {
            return (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | bytes[offset + 3];
        }
    }
}
