// Stand-in for Unity's UnityEngine.Application, RuntimePlatform and Screen: an Android phone of 1080x1920.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>
        /// Settable here, unlike Unity's read-only platform and isPlaying, so a host can switch
        /// platform or edit mode.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isPlaying { get; set; } = true;
        public static int targetFrameRate { get; set; } = -1;
        public static string identifier => "com.company.program";

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                    dataPath = Path.Combine(string.IsNullOrEmpty(root) ? Path.GetTempPath() : root, "UnityStandIn", "PersistentData");
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.Quit();
        }

        public static void OpenURL(string url)
        {
            // No URL is opened, unlike Unity.
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }
}
