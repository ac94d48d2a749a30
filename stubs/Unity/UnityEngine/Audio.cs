// Stand-in for UnityEngine (a whole engine, not rebuilt): sound, animation and particles — nothing is heard or
// drawn; they record what they are told (clip, state, playing for its duration).
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        bool mPlaying;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        /// True after Play until Stop or Pause.
        public bool isPlaying { get { return mPlaying && !mDestroyed; } }

        public void Play() { mPlaying = true; }
        public void Stop() { mPlaying = false; }
        public void Pause() { mPlaying = false; }

        public void PlayOneShot(AudioClip c)
        {
        }
    }

    public class Animator : Behaviour
    {
        /// The last state CrossFade or Play was told.
        public string CurrentState;
        public float speed = 1f;

        public void CrossFade(string stateName, float transitionDuration)
        {
            CurrentState = stateName;
        }

        public void CrossFade(string stateName, float transitionDuration, int layer)
        {
            CurrentState = stateName;
        }

        public void Play(string stateName)
        {
            CurrentState = stateName;
        }

        public void Play(string stateName, int layer)
        {
            CurrentState = stateName;
        }
    }

    /// Play makes isPlaying true for duration seconds of game time (always, when looping); playOnAwake starts
    /// it when its object becomes active.
    public sealed class ParticleSystem : Component
    {
        float mStartTime = -1f;
        bool mPlaying;

        public ParticleSystem()
        {
        }

        public float duration { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get { return mPlaying && (loop || Time.time < mStartTime + duration); }
        }

        public bool isStopped { get { return !isPlaying; } }

        public void Play()
        {
            mPlaying = true;
            mStartTime = Time.time;
        }

        public void Stop()
        {
            mPlaying = false;
        }

        public void Clear()
        {
        }

        internal override void OnObjectActivated()
        {
            if (playOnAwake) Play();
        }

        internal override void OnObjectDeactivated()
        {
            mPlaying = false;
        }
    }
}
