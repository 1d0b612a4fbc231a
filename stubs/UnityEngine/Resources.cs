// Stand-in of the Unity player: Resources.Load (text files under the resources folder, declared prefabs, blank audio and texture placeholders).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv" };

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                GameObject prefab = Player.Prefab(path);
                if (prefab is not null) return prefab;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in TextExtensions)
                {
                    string file = Path.Combine(Player.ResourcesFolder, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
            // Art and sound are not here: a blank one of the kind asked for, or of the kind its folder holds for an untyped load.
            if (type == typeof(Object)) type = path.StartsWith("Sound/") ? typeof(AudioClip) : path.Contains("Texture") ? typeof(Texture2D) : null;
            if (type == typeof(AudioClip)) return new AudioClip { name = Path.GetFileName(path) };
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(2, 2) { name = Path.GetFileName(path) };
            if (type == typeof(Material)) return new Material { name = Path.GetFileName(path) };
            return null;
        }
    }
}
