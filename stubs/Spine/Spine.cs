// Stand-in for the Spine runtime (spine-csharp 3.6+, namespace Spine): AnimationState, TrackEntry, Animation,
// Event and Skeleton as the scripts use them. No skeleton data is loaded and nothing is drawn: every animation
// lasts a fixed nominal time (AnimationState.NominalDuration seconds of animation time), then raises Complete
// (again each loop when looping). No animation data holds a Spine Event: the host raises one by name (Host.Spine).
using System;
using System.Collections.Generic;

namespace Spine
{
    /// <summary>Animation of a skeleton; here only its name and the nominal duration.</summary>
    public class Animation
    {
        readonly string name;

        public Animation(string name, float duration)
        {
            this.name = name;
            Duration = duration;
        }

        public string Name { get { return name; } }
        public float Duration { get; set; }

        public override string ToString() { return name; }
    }

    /// <summary>Setup data of a Spine event.</summary>
    public class EventData
    {
        public EventData(string name) { Name = name; }

        public string Name { get; private set; }
    }

    /// <summary>A Spine event fired by an animation's key (never fired here).</summary>
    public class Event
    {
        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }

        public EventData Data { get; private set; }
        public float Time { get; private set; }
    }

    /// <summary>One animation playing on one track of an AnimationState.</summary>
    public class TrackEntry
    {
        internal int completions;
        internal double time;   // kept in double so sums of frame steps do not drift

        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1f;
        /// <summary>Animation time played on this entry so far, in seconds.</summary>
        public float TrackTime { get { return (float)time; } set { time = value; } }

        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }

    /// <summary>Plays animations on tracks and raises Complete when one ends (or ends a loop).</summary>
    public class AnimationState
    {
        /// <summary>Length of every animation here, in seconds of animation time.</summary>
        public const float NominalDuration = 1f;

        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>The component that owns this state (a clone of the component makes its own).</summary>
        internal object owner;

        public float TimeScale { get; set; } = 1f;

        /// <summary>Sets the current animation of a track, replacing what it played; it starts at time 0.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry();
            entry.Animation = new Animation(animationName, NominalDuration);
            entry.TrackIndex = trackIndex;
            entry.Loop = loop;
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>For the host: the named event of the animation on track 0, as its data would raise it now.</summary>
        internal void RaiseEvent(string name)
        {
            TrackEntry entry = GetCurrent(0);
            if (Event != null) Event(entry, new Event(entry == null ? 0f : (float)entry.time, new EventData(name)));
        }

        /// <summary>The entry playing on a track, or null.</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>
        /// Moves every track on by delta seconds (times the state's and the entry's time scale) and raises Complete
        /// for each entry that reached its end: once for a non-looping entry, once per loop for a looping one.
        /// Entries set during this call start moving at the next call.
        /// </summary>
        public void Update(float delta)
        {
            TrackEntry[] playing = tracks.ToArray();
            for (int i = 0; i < playing.Length; i++)
            {
                TrackEntry entry = playing[i];
                if (entry == null) continue;
                entry.time += (double)delta * TimeScale * entry.TimeScale;
                while (tracks[i] == entry && (entry.Loop || entry.completions == 0)
                       && entry.time + UnityEngine.Time.Epsilon >= (double)entry.Animation.Duration * (entry.completions + 1))
                {
                    entry.completions++;
                    if (Complete != null) Complete(entry);
                }
            }
        }
    }

    /// <summary>A skeleton; here only its tint colour.</summary>
    public class Skeleton
    {
        /// <summary>The component that owns this skeleton (a clone of the component makes its own).</summary>
        internal object owner;

        public float R = 1f, G = 1f, B = 1f, A = 1f;

        public UnityEngine.Color GetColor()
        {
            return new UnityEngine.Color(R, G, B, A);
        }

        public void SetColor(UnityEngine.Color color)
        {
            R = color.r;
            G = color.g;
            B = color.b;
            A = color.a;
        }
    }
}
