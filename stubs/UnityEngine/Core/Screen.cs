// Stand-in for the Unity engine: Screen size (a phone held upright), written from the game's calls.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1080;

        public static int height { get; } = 1920;
    }
}
