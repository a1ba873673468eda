/*
 * In desktop mode, multiplies the CanvasScaler's reference resolution on both axes by
 * DesktopManager.CanvasExtraScale, once at start. The null check lets the scene run without a
 * DesktopManager, in which case the scaler is left unchanged.
 */
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class DesktopCanvasScaler : MonoBehaviour
    {
        public void Start()
        {
            if (DesktopManager.Instance != null && DesktopManager.Instance.DesktopModeOn)
            {
                CanvasScaler scaler = GetComponent<CanvasScaler>();

                Vector2 referenceResolution = scaler.referenceResolution;

                referenceResolution.x *= DesktopManager.CanvasExtraScale;
                referenceResolution.y *= DesktopManager.CanvasExtraScale;

                scaler.referenceResolution = referenceResolution;
            }
        }
    }
}
