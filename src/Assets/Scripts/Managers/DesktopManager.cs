/*
 * Keeps a single DesktopManager alive across scene loads, destroying later duplicates, with
 * desktop mode starting off.
 */
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save;
using Assets.Scripts.Save.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Managers
{
    public class DesktopManager : MonoBehaviour
    {
        public static float CanvasExtraScale = 1.5f;
        public static DesktopManager Instance;

        public bool DesktopModeOn;

        // Use this for initialization
        public void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
            // Duplicates also reach this line, but their objects are still removed, because
            // Destroy only takes effect later in the frame.
            DontDestroyOnLoad(gameObject);
            DesktopModeOn = false;
        }
    }
}
