// Stand-in of the Unity player: Application (an Android build; data folder from the player's setting; scene loading) and AsyncOperation.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static string persistentDataPath => Player.DataFolder;
        public static string temporaryCachePath { get { string p = Path.Combine(Player.DataFolder, "cache"); Directory.CreateDirectory(p); return p; } }
        public static string dataPath => Path.Combine(Player.DataFolder, "data");

        public static void Quit() => Player.Quit();
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        // The scene changes at the end of the frame.
        public static void LoadLevel(string name)
        {
            if (!Player.HasScene(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been declared."); return; }
            Player.QueueLoad(new AsyncOperation(name), true);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            if (!Player.HasScene(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been declared."); return null; }
            var op = new AsyncOperation(name);
            Player.QueueLoad(op, false);
            return op;
        }
    }

    // A scene load: progress stops at 0.9 while allowSceneActivation is false; isDone once the scene is in.
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string scene;
        internal float m_Progress;
        internal bool m_Done;
        internal AsyncOperation(string scene) { this.scene = scene; }
        public bool allowSceneActivation { get; set; } = true;
        public float progress => m_Progress;
        public bool isDone => m_Done;
    }
}
