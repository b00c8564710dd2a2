// Stand-in for the Unity engine's legacy animation: clips with a length, loop or once, and events
// that call a method by name on the animated GameObject. No curves are sampled; only time runs.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public sealed class AnimationClip : Object
    {
        private List<AnimationEvent> eventList = new List<AnimationEvent>();

        public float length { get; set; }
        public WrapMode wrapMode { get; set; } = WrapMode.Once;
        public AnimationEvent[] events => eventList.ToArray();

        public void AddEvent(AnimationEvent evt) => eventList.Add(evt);

        internal override Object CopyAsset()
        {
            var copy = (AnimationClip)base.CopyAsset();
            copy.eventList = new List<AnimationEvent>(eventList);
            return copy;
        }
    }

    public sealed class AnimationState
    {
        internal bool playing;

        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private AnimationClip defaultClip;

        /// <summary>Setting the clip also adds it to the list of states under its name.</summary>
        public AnimationClip clip
        {
            get => defaultClip;
            set
            {
                defaultClip = value;
                if (value != null && StateOf(value) == null)
                    AddClip(value, value.name);
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states.Values)
                    if (s.playing)
                        return true;
                return false;
            }
        }

        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;

        public void AddClip(AnimationClip newClip, string newName)
        {
            states[newName] = new AnimationState { clip = newClip, name = newName };
        }

        /// <summary>Plays the default clip from where its state stands and stops the others.</summary>
        public bool Play()
        {
            AnimationState state = defaultClip == null ? null : StateOf(defaultClip);
            if (state == null)
                return false;
            foreach (AnimationState s in states.Values)
                if (s != state)
                    Rewind(s);
            state.playing = true;
            return true;
        }

        /// <summary>Stops every state and rewinds it.</summary>
        public void Stop()
        {
            foreach (AnimationState s in states.Values)
                Rewind(s);
        }

        private static void Rewind(AnimationState s)
        {
            s.playing = false;
            s.time = 0f;
        }

        private AnimationState StateOf(AnimationClip c)
        {
            foreach (AnimationState s in states.Values)
                if (ReferenceEquals(s.clip, c))
                    return s;
            return null;
        }

        /// <summary>A clone gets states of its own, on the same clips.</summary>
        internal void CopyStatesFrom(Animation source)
        {
            states = new Dictionary<string, AnimationState>();
            foreach (KeyValuePair<string, AnimationState> pair in source.states)
                states[pair.Key] = new AnimationState { clip = pair.Value.clip, name = pair.Value.name, speed = pair.Value.speed, time = pair.Value.time, playing = pair.Value.playing };
            defaultClip = source.defaultClip;
        }

        /// <summary>Runs the playing state on by deltaTime x speed; each event passed is fired, a
        /// looping clip wraps and a once clip stops (rewound) at its length.</summary>
        internal void Advance(float deltaTime)
        {
            foreach (AnimationState s in new List<AnimationState>(states.Values))
            {
                if (!s.playing)
                    continue;
                float length = s.clip.length;
                bool loop = s.clip.wrapMode == WrapMode.Loop;
                if (length <= 0f)
                {
                    if (!loop)
                        Rewind(s);
                    continue;
                }
                float remaining = deltaTime * s.speed;
                while (remaining > 0f && s.playing)
                {
                    float step = Mathf.Min(remaining, length - s.time);
                    float from = s.time;
                    s.time += step;
                    remaining -= step;
                    foreach (AnimationEvent e in s.clip.events)
                        if (e.time > from && e.time <= s.time)
                            Host.SendMessageToObject(gameObject, e.functionName);
                    if (s.time >= length)
                    {
                        if (loop)
                            s.time = 0f;
                        else
                            Rewind(s);
                    }
                }
            }
        }
    }
}
