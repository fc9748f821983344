// The host's part (Unity's scenes, frames and input) built in code: blank placeholder art, sounds and meshes.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Static factories for placeholder assets; each call constructs a new object, so two calls
    /// with the same name give two distinct objects.
    /// </summary>
    public static class Art
    {
        public static Texture2D Tex(string name, int width, int height)
        {
            return new Texture2D(name, width, height);
        }

        public static Texture2D[] Texs(string name, int count, int width, int height)
        {
            Texture2D[] list = new Texture2D[count];
            // Element names carry their index in brackets: Texs("frames", 2, 512, 512) yields
            // "frames[0]" and "frames[1]". A count of zero returns an empty array.
            for (int i = 0; i < count; i++) list[i] = Tex(name + "[" + i + "]", width, height);
            return list;
        }

        public static AudioClip Clip(string name, float length)
        {
            return new AudioClip(name, length);
        }

        public static Material Mat(string name)
        {
            return new Material(name);
        }

        public static Material[] Mats(string name, int count)
        {
            Material[] list = new Material[count];
            for (int i = 0; i < count; i++) list[i] = Mat(name + "[" + i + "]");
            return list;
        }

        public static Mesh Box(string name, Vector3 size)
        {
            // The bounds are centred on the origin, so Box("bomb", (0.6, 0.6, 0.6)) spans -0.3 to
            // 0.3 on each axis.
            return new Mesh(name, new Bounds(Vector3.zero, size));
        }

        /// <summary>
        /// The executable's directory is tried first, then the working directory. Each walk climbs
        /// parent by parent to the filesystem root and returns the first directory that holds an
        /// "Assets" folder.
        /// </summary>
        public static string FindDataPath()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string assets = Path.Combine(dir.FullName, "Assets");
                    if (Directory.Exists(assets)) return assets;
                }
            }
            // When neither walk finds one, the path under the working directory is returned
            // without checking that it exists.
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        }
    }
}
