// Stand-in for the game's RichUnity utility plug-in: Assets.Plugins.RichUnity.Types.SelectableComponents (written from the game's calls).
using UnityEngine;

namespace Assets.Plugins.RichUnity.Types.SelectableComponents
{
    /// <summary>Components that follow an on/off state (such as a selection), told by StateOn/StateOff listeners.</summary>
    public static class StateChanged
    {
        /// <summary>Shows StateOnObject while the state is on; a disabled enabler leaves it as it is.</summary>
        public class StateChangedObjectEnabler : MonoBehaviour
        {
            public GameObject StateOnObject;

            public void StateOn()
            {
                if (this.enabled)
                {
                    this.StateOnObject.SetActive(true);
                }
            }

            public void StateOff()
            {
                if (this.enabled)
                {
                    this.StateOnObject.SetActive(false);
                }
            }
        }
    }
}
