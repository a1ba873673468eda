// Stand-in for the Unity engine: Debug log, quiet unless the UNITY_STUB_LOG environment variable is set,
// written from the game's calls.
namespace UnityEngine
{
    using System;

    public static class Debug
    {
        private static readonly bool echo = Environment.GetEnvironmentVariable("UNITY_STUB_LOG") != null;

        public static void Log(object message)
        {
            if (echo)
            {
                Console.Error.WriteLine(message);
            }
        }
    }
}
