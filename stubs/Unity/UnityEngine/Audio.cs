// Stand-in for UnityEngine (a whole engine, not rebuilt): sound, animation and particles — nothing is heard or
// drawn; they record what they are told (clip, state, playing for its duration); an Animator sends the animation
// events that its view names.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioSource : Behaviour
    {
        bool mPlaying;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        /// True after Play until Stop or Pause.
        public bool isPlaying { get { return mPlaying && !mDestroyed; } }

        public void Play() { mPlaying = true; }
        public void Stop() { mPlaying = false; }
        public void Pause() { mPlaying = false; }
    }

    public class Animator : Behaviour
    {
        /// The clips' animation events, as the view sets them: "state:function:seconds", several joined by ','.
        /// When the state starts (an empty state: when the object becomes active), the function is sent to the
        /// object that many seconds of game time later, if nothing else was played or the object left meanwhile.
        public string events;

        sealed class Pending
        {
            public Animator Owner;
            public string Function;
            public float Due;
            public int Start;
        }

        static readonly List<Pending> sPending = new List<Pending>();
        int mStarts;

        public void CrossFade(string stateName, float transitionDuration)
        {
            StartState(stateName);
        }

        public void Play(string stateName)
        {
            StartState(stateName);
        }

        void StartState(string stateName)
        {
            mStarts++;
            if (string.IsNullOrEmpty(events)) return;
            foreach (string one in events.Split(','))
            {
                string[] e = one.Split(':');
                if (e.Length == 3 && e[0].Trim() == stateName)
                {
                    sPending.Add(new Pending { Owner = this, Function = e[1].Trim(), Start = mStarts,
                        Due = Time.time + float.Parse(e[2], System.Globalization.CultureInfo.InvariantCulture) });
                }
            }
        }

        internal override void OnObjectActivated()
        {
            StartState("");
        }

        internal override void OnObjectDeactivated()
        {
            mStarts++;
        }

        /// Sends the events that are due; the frame loop calls it.
        internal static void RunEvents()
        {
            foreach (Pending p in sPending.ToArray())
            {
                if (p.Owner.mDestroyed || p.Owner.mStarts != p.Start || !p.Owner.isActiveAndEnabled)
                {
                    sPending.Remove(p);
                }
                else if (Time.time >= p.Due)
                {
                    sPending.Remove(p);
                    p.Owner.SendMessage(p.Function, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// Play makes isPlaying true for one second of game time (always, when looping); playOnAwake starts
    /// it when its object becomes active.
    public sealed class ParticleSystem : Component
    {
        float mStartTime = -1f;
        bool mPlaying;

        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get { return mPlaying && (loop || Time.time < mStartTime + 1f); }
        }

        public void Play()
        {
            mPlaying = true;
            mStartTime = Time.time;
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
