// Stand-in for the Spine runtime (a skeletal animation renderer): AnimationState records the
// animations set on each track; every animation lasts a fixed plain length, after which Complete
// fires (each loop), and a queued entry follows. Events keyed in the art are never invented.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public readonly string name;
        public readonly float duration;
        public Animation(string name, float duration) { this.name = name; this.duration = duration; }
        public string Name => name;
        public float Duration => duration;
    }

    public class EventData
    {
        public readonly string name;
        public EventData(string name) { this.name = name; }
        public string Name => name;
    }

    public class Event
    {
        public readonly EventData data;
        public Event(EventData data) { this.data = data; }
        public EventData Data => data;
    }

    public class TrackEntry
    {
        public readonly Animation animation;
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1;
        public float MixDuration { get; set; }
        public TrackEntry Next { get; internal set; }
        internal bool ended;
        internal int loopsDone;

        internal TrackEntry(Animation animation) { this.animation = animation; }

        public Animation Animation => animation;
        public float AnimationEnd => animation.duration;
        public bool IsComplete => TrackTime >= animation.duration;

        public event AnimationState.TrackEntryDelegate Start, End, Complete, Interrupt, Dispose;
        public event AnimationState.TrackEntryEventDelegate Event;

        internal void OnStart() => Start?.Invoke(this);
        internal void OnEnd() => End?.Invoke(this);
        internal void OnComplete() => Complete?.Invoke(this);
    }

    public class AnimationState
    {
        public const float PlainLength = 1f;

        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Start, End, Complete, Interrupt, Dispose;
        public event TrackEntryEventDelegate Event;

        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();
        public float TimeScale { get; set; } = 1;

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;

        /// <summary>
        /// Any name is accepted and lasts PlainLength. The real runtime throws for a name missing
        /// from the skeleton data. The replaced entry gets End at once and never Interrupt; the
        /// real runtime fires Interrupt and ends it after mixing.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(new Animation(animationName, PlainLength)) { TrackIndex = trackIndex, Loop = loop };
            var old = GetCurrent(trackIndex);
            tracks[trackIndex] = entry;
            if (old != null) EndEntry(old);
            entry.OnStart();
            Start?.Invoke(entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var last = GetCurrent(trackIndex);
            if (last == null) return SetAnimation(trackIndex, animationName, loop);
            while (last.Next != null) last = last.Next;
            var entry = new TrackEntry(new Animation(animationName, PlainLength)) { TrackIndex = trackIndex, Loop = loop };
            // A delay of zero or less counts back from the end of the last entry, so -0.25 gives
            // 0.75. The real runtime also subtracts the mix duration.
            entry.Delay = delay <= 0 ? Math.Max(0, last.animation.duration + delay) : delay;
            last.Next = entry;
            return entry;
        }

        /// <summary>
        /// This clears the track at once and returns null. The real runtime queues an empty entry
        /// that mixes out over mixDuration and returns that entry.
        /// </summary>
        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            ClearTrack(trackIndex);
            return null;
        }

        public void ClearTrack(int trackIndex)
        {
            var old = GetCurrent(trackIndex);
            if (old == null) return;
            tracks.Remove(trackIndex);
            EndEntry(old);
        }

        public void ClearTracks()
        {
            foreach (var k in new List<int>(tracks.Keys)) ClearTrack(k);
        }

        void EndEntry(TrackEntry e)
        {
            if (e.ended) return;
            e.ended = true;
            e.OnEnd();
            End?.Invoke(e);
        }

        /// <summary>Advances every track by delta seconds.</summary>
        public void Update(float delta)
        {
            foreach (var k in new List<int>(tracks.Keys))
            {
                var e = GetCurrent(k);
                if (e == null) continue;
                e.TrackTime += delta * TimeScale * e.TimeScale;
                var next = e.Next;
                if (next != null && e.TrackTime >= next.Delay)
                {
                    if (e.loopsDone == 0 && e.TrackTime >= e.animation.duration) { e.loopsDone = 1; e.OnComplete(); Complete?.Invoke(e); }
                    if (GetCurrent(k) != e) continue;
                    float over = e.TrackTime - next.Delay;
                    tracks[k] = next;
                    EndEntry(e);
                    next.TrackTime = over;
                    next.OnStart();
                    Start?.Invoke(next);
                    continue;
                }
                int loops = (int)(e.TrackTime / e.animation.duration);
                if (loops > e.loopsDone && (e.Loop || e.loopsDone == 0))
                {
                    e.loopsDone = e.Loop ? loops : 1;
                    e.OnComplete();
                    Complete?.Invoke(e);
                }
            }
        }

        internal void Apply(Skeleton skeleton) { }
    }

    public class Skin
    {
        public string Name { get; }
        public Skin(string name) { Name = name; }
    }

    public class Skeleton
    {
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public float A { get; set; } = 1;
        public Skin Skin { get; private set; }
        public void SetSkin(string name) => Skin = new Skin(name);
        public void SetSkin(Skin skin) => Skin = skin;
        public void SetToSetupPose() { }
        public void SetSlotsToSetupPose() { }
        public void SetBonesToSetupPose() { }
    }
}
