// Stand-in for the game's RichUnity utility plug-in: Assets.Plugins.RichUnity.ParticleSystems (written from the game's calls).
using UnityEngine;

namespace Assets.Plugins.RichUnity.ParticleSystems
{
    /// <summary>Plays one burst of the ParticleSystem on this object (or its child), restarting it if it is playing.</summary>
    public class BurstPS : MonoBehaviour
    {
        public void Burst()
        {
            ParticleSystem particleSystem = this.GetComponentInChildren<ParticleSystem>(true);
            particleSystem.Stop();
            particleSystem.Play();
        }
    }
}
