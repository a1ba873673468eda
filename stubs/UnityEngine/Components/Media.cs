// Stand-in for the Unity engine: Animator, ParticleSystem, AudioSource and AudioClip, written from the game's calls.
// Nothing is animated, emitted or heard; they keep the state scripts set and read (playing, rates, speed).
using System;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
    }

    public class ParticleSystem : Component
    {
        private bool playing;
        private MinMaxCurve rateOverTime;

        public bool isPlaying => playing;

        /// <summary>A view of this system's emission settings; writing through a copy changes the system.</summary>
        public EmissionModule emission => new EmissionModule(this);

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        [Serializable]
        public struct MinMaxCurve
        {
            public float constantMax;
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            /// <summary>Particles per second.</summary>
            public MinMaxCurve rateOverTime
            {
                get { return system.rateOverTime; }
                set { system.rateOverTime = value; }
            }
        }
    }

    public class AudioClip : Object
    {
        private int samples;
        private int frequency;

        private AudioClip()
        {
        }

        /// <summary>Seconds.</summary>
        public float length => (float)samples / frequency;

        /// <summary>A silent clip of lengthSamples samples at frequency samples per second.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;

        private bool playing;
        private float playStart;

        /// <summary>Played clips end after their length (scaled by pitch) unless looping.</summary>
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - playStart < clip.length / Math.Abs(pitch)); }
        }

        public void Play()
        {
            playing = true;
            playStart = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
