// Stand-in for the game's RichUnity utility plug-in: Assets.Plugins.RichUnity.Audio (written from the game's calls).
using UnityEngine;

namespace Assets.Plugins.RichUnity.Audio
{
    /// <summary>
    /// Persistent sound settings: SoundOn switches the sound effects of every SoundSource, MusicSource plays the
    /// music (its mute is the music switch). The first instance stays, later copies destroy themselves.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance { get; private set; }

        public bool SoundOn = true;

        /// <summary>The music player: this object's AudioSource.</summary>
        public AudioSource MusicSource;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this.gameObject);
                this.MusicSource = this.GetComponent<AudioSource>();
            }
            else if (Instance != this)
            {
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>Plays SoundClip through this object's AudioSource (added when missing), unless sound is off.</summary>
    public class SoundSource : MonoBehaviour
    {
        public AudioClip SoundClip;

        private AudioSource audioSource;

        private AudioSource Source
        {
            get
            {
                if (this.audioSource == null)
                {
                    this.audioSource = this.GetComponent<AudioSource>() ?? this.gameObject.AddComponent<AudioSource>();
                }
                return this.audioSource;
            }
        }

        public void PlaySound(float pitch = 1f, float volume = 1f, bool loop = false)
        {
            if (AudioManager.Instance != null && !AudioManager.Instance.SoundOn)
            {
                return;
            }

            AudioSource source = this.Source;
            source.clip = this.SoundClip;
            source.pitch = pitch;
            source.volume = volume;
            source.loop = loop;
            source.Play();
        }

        public void PlaySoundRandomPitch(float minPitch, float maxPitch, float volume = 1f, bool loop = false)
        {
            this.PlaySound(UnityEngine.Random.Range(minPitch, maxPitch), volume, loop);
        }

        public void StopSound()
        {
            this.Source.Stop();
        }
    }

    /// <summary>A set of clips to pick from.</summary>
    public class SoundBundle : MonoBehaviour
    {
        public AudioClip[] Clips;

        public AudioClip GetRandomSound()
        {
            return this.Clips[UnityEngine.Random.Range(0, this.Clips.Length)];
        }
    }
}
