// Stand-in for the Unity engine (not Unity): time-based audio, animation and particle players (no sound or pictures).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The channels and stream arguments are ignored and no samples are kept. The length
            // follows Unity's lengthSamples / frequency, so 25 samples at 100 Hz give 0.25 s.
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private bool played;
        private float startTime;

        /// <summary>
        /// Judged by the scaled Time.time, so it follows Time.timeScale, whereas Unity's audio
        /// plays on regardless of it.
        /// </summary>
        public bool isPlaying => played && clip != null && Time.time - startTime < clip.length;

        public void Play()
        {
            played = true;
            startTime = Time.time;
        }

        public void Stop() => played = false;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AnimationState
    {
        private readonly AnimationClip clip;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public string name { get; set; }

        public float speed { get; set; } = 1f;

        public float time { get; set; }

        public float length => clip.length;

        public bool enabled { get; set; }
    }

    public class Animation : Behaviour
    {
        private readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name] => states.Find(s => s.name == name);

        public bool isPlaying => states.Exists(s => s.enabled);

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(clip, newName));
        }

        // Makes the named state the playing one without rewinding it.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState s in states)
            {
                s.enabled = s == state;
            }
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.enabled = false;
            }
        }

        // Called by EngineLoop once per frame, after Update.
        internal void Tick()
        {
            foreach (AnimationState s in states)
            {
                if (!s.enabled)
                {
                    continue;
                }
                s.time += Time.deltaTime * s.speed;
                if (s.speed > 0f && s.time > s.length)
                {
                    s.time = s.length;
                    s.enabled = false;
                }
                else if (s.speed < 0f && s.time < 0f)
                {
                    s.time = 0f;
                    s.enabled = false;
                }
            }
        }
    }

    public class ParticleSystem : Component
    {
        private bool played;
        private float startTime;
        [SerializeField]
        private float duration = 5f;

        public MainModule main => new MainModule(this);

        public void Play()
        {
            played = true;
            startTime = Time.time;
        }

        public void Stop() => played = false;

        /// <summary>
        /// Only the time since Play counts, and Stop ends it at once, whereas Unity's IsAlive also
        /// counts particles still alive after emission stops.
        /// </summary>
        public bool IsAlive() => played && Time.time - startTime < duration;

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }
        }
    }
}
