// Stand-in for the rest of the Unity engine that the game's scripts call (Debug, Application, Input, Resources,
// assets, audio, animation, attributes, scenes): plain replacements written for this project.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }

    public enum KeyCode { None, Escape }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        public static void LogException(Exception e)
        {
            string[] stack = (e.StackTrace ?? "").Split('\n');
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + stack[0].Trim());
        }
    }

    public static class Application
    {
        public const string dataFolderVariable = "UNITY_PERSISTENT_DATA_PATH";

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        // One folder for PlayerPrefs and the game's files: $UNITY_PERSISTENT_DATA_PATH, else ./PersistentData.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(dataFolderVariable);
                path = string.IsNullOrEmpty(path) ? Path.GetFullPath("PersistentData") : path;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
            Player.hasQuit = true;
        }
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Player.keysHeld.Contains(key); }
    }

    public static class Resources
    {
        // A Sprite or AudioClip is a blank placeholder named after its path; a TextAsset is Resources/<path>.txt.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(Player.dataPath, "Resources", path + ".txt");
                if (!File.Exists(file)) return null;
                return (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
            }
            var asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = path;
            return asset;
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the start of the next frame, as Unity's LoadScene does.
        public static void LoadScene(string sceneName) { Player.pendingScene = sceneName; }
    }
}
