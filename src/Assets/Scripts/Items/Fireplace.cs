/*
 * Toggles a fire object and its looping sound each time the use button is clicked, keeping
 * IsFireOn in step.
 */
using UnityEngine;
using Assets.Scripts.Dragging;
using Assets.Plugins.RichUnity.Audio;
using static Assets.Scripts.Save.Data.InventoryData;

namespace Assets.Scripts.Items
{
    public class Fireplace : MonoBehaviour
    {
        public bool IsFireOn { get; set; }

        public InWorldButton UseButton;

        public GameObject Fire;

        // Use this for initialization
        private void Start()
        {
            UseButton.OnClickEvent.AddListener(OnUseButtonClick);
        }

        private void OnUseButtonClick()
        {
            // The toggle reads the fire object's active state rather than IsFireOn, so setting
            // that property elsewhere does not change what the next click does.
            if (Fire.activeSelf)
            {
                Fire.GetComponent<SoundSource>().StopSound();
                Fire.SetActive(false);
                IsFireOn = false;
            }
            else
            {
                Fire.SetActive(true);
                Fire.GetComponent<SoundSource>().PlaySoundRandomPitch(0, 1.0f, 1, true);
                IsFireOn = true;
            }
        }
    }
}
