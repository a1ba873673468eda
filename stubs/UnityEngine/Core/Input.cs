// Stand-in for the Unity engine: Input (mouse), fed by the host, written from the game's calls.
namespace UnityEngine
{
    public static class Input
    {
        private static readonly bool[] requested = new bool[3], held = new bool[3], down = new bool[3], up = new bool[3];

        /// <summary>Screen pixels, set by the host.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            return down[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return up[button];
        }

        public static bool GetMouseButton(int button)
        {
            return held[button];
        }

        /// <summary>Host: presses or releases a button; the down/up edge is seen during the next Engine.Step.</summary>
        public static void SetMouseButton(int button, bool isDown)
        {
            requested[button] = isDown;
        }

        internal static void BeginFrame()
        {
            for (int i = 0; i < held.Length; i++)
            {
                down[i] = requested[i] && !held[i];
                up[i] = !requested[i] && held[i];
                held[i] = requested[i];
            }
        }

        internal static void Reset()
        {
            mousePosition = default(Vector3);
            for (int i = 0; i < held.Length; i++)
            {
                requested[i] = held[i] = down[i] = up[i] = false;
            }
        }
    }
}
