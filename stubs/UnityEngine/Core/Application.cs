// Stand-in for the Unity engine: Application (data folder, reachability; OpenURL and Quit are recorded),
// written from the game's calls.
namespace UnityEngine
{
    using System.Collections.Generic;
    using System.IO;

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        private static string dataPath = Path.Combine(Path.GetTempPath(), "UnityStub", "persistent");

        /// <summary>Folder for saved data (settable by the host); made if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        /// <summary>Set by the host; no network by default.</summary>
        public static NetworkReachability internetReachability { get; set; }

        public static List<string> OpenedUrls { get; } = new List<string>();

        public static bool QuitCalled { get; private set; }

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
        }

        public static void Quit()
        {
            QuitCalled = true;
        }

        internal static void Reset()
        {
            OpenedUrls.Clear();
            QuitCalled = false;
        }
    }
}
