using Assets.Plugins.RichUnity.Audio;
using UnityEngine;

namespace Assets.Scripts.InWorldUI
{
    /// <summary>
    /// Plays sound in world button when it is clicked.
    /// </summary>
    public class SoundInWorldButton : SoundSource
    {
        public void Start()
        {
            // Needs an InWorldButton on the same object, otherwise Start throws.
            GetComponent<InWorldButton>().OnClickEvent.AddListener(OnClick);
        }

        private void OnClick()
        {
            PlaySound();
        }
    }
}
