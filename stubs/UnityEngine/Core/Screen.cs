// Stand-in for the Unity engine: Screen size (a phone held upright unless the host sets another), written from the game's calls.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;
    }
}
