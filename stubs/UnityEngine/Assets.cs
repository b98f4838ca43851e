// Stand-in for the Unity engine: textures, sprites, fonts, text and audio assets, and Resources, loaded
// from Assets/Resources by file extension. Placeholder art is an empty file: a blank texture of a fixed size.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; } = 32;
        public int height { get; protected set; } = 32;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// In this stub, GetPixels returns default colours whatever the image holds, and SetPixels
        /// and Apply do nothing; Unity reads and writes the texture's pixels.
        /// </summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) { return new Color[blockWidth * blockHeight]; }
        public void SetPixels(Color[] colors) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public class Font : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static string root;

        /// <summary>Assets/Resources, found from the working directory upwards.</summary>
        public static string Root
        {
            get
            {
                if (root != null) return root;
                for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                {
                    string candidate = Path.Combine(d.FullName, "Assets", "Resources");
                    if (Directory.Exists(candidate)) return root = candidate;
                }
                return root = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources");
            }
        }

        static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == file).OrderBy(f => f).FirstOrDefault();
        }

        static Object LoadFile(string file, Type wanted)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                case ".jpg":
                    // Every image loads as a blank 32x32 texture whatever the file holds, unlike
                    // Unity, which gives the image its own size and pixels.
                    Texture2D tex = new Texture2D(32, 32) { name = name };
                    if (wanted == typeof(Sprite)) return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(.5f, .5f));
                    return tex;
                case ".wav":
                case ".ogg":
                case ".mp3":
                    return new AudioClip { name = name };
                case ".ttf":
                    return new Font { name = name };
                case ".xml":
                case ".txt":
                    return new TextAsset { name = name, text = File.ReadAllText(file) };
            }
            return null;
        }

        public static Object Load(string path)
        {
            string file = FindFile(path);
            return file == null ? null : LoadFile(file, null);
        }

        public static T Load<T>(string path) where T : Object
        {
            string file = FindFile(path);
            return file == null ? null : LoadFile(file, typeof(T)) as T;
        }

        /// <summary>On a folder, one asset per file in it, by name; on a file, that one.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            IEnumerable<string> files = Directory.Exists(dir)
                ? Directory.GetFiles(dir).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                : (FindFile(path) is string f ? new[] { f } : new string[0]);
            return files.Select(f => LoadFile(f, typeof(T)) as T).Where(a => a != null).ToArray();
        }
    }
}
