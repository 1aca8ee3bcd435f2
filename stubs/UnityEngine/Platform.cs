// Stand-in for the Unity engine (UnityEngine): assets under Resources, the application and the log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Reads the Resources folder beside the program: .png and .jpg load as Texture2D, the other
    // files as TextAsset, each named after its file.
    public static class Resources
    {
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                T asset = LoadFile(file) as T;
                if (asset != null) return asset;
            }
            return null;
        }

        public static Object[] LoadAll(string path)
        {
            var assets = new List<Object>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir)) assets.Add(LoadFile(file));
            }
            return assets.ToArray();
        }

        static Object LoadFile(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset = ext == ".png" || ext == ".jpg" ? new Texture2D() : (Object)new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "PersistentData")).FullName; }
        }

        // Ends the host's frame loop; the process that calls it goes on.
        public static void Quit()
        {
            Engine.quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
