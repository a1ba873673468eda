// Stand-in for the Unity engine's UnityEngine.EventSystems, written from the game's calls. There is no UI
// raycasting here: RaycastAll finds nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>The event system enabled last.</summary>
        public static EventSystem current { get; private set; }

        /// <summary>Fills raycastResults with the UI elements under the pointer: none.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position;
    }

    public struct RaycastResult
    {
    }
}
