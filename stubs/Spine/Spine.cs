// Stand-in for the Spine runtime (Spine, Spine.Unity): animation tracks and skins on blank skeleton data, nothing drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        internal readonly string name;
        internal readonly bool loop;
        internal readonly float delay;
        internal float trackTime;
        internal bool completed;

        internal TrackEntry(string name, bool loop, float delay)
        {
            this.name = name;
            this.loop = loop;
            this.delay = delay;
        }

        public event AnimationState.TrackEntryDelegate Complete;

        internal void OnComplete() => Complete?.Invoke(this);
    }

    public class Animation
    {
        public float duration;
    }

    // Blank data: every animation name is there, with no keys (duration 0).
    public class SkeletonData
    {
        /// <summary>
        /// Any name gives a new empty animation here; Spine returns null for an animation that is
        /// not in the data.
        /// </summary>
        public Animation FindAnimation(string animationName) => new Animation();
    }

    public class AnimationStateData
    {
        public SkeletonData skeletonData = new SkeletonData();
    }

    public class Skin
    {
        public string Name { get; }

        public Skin(string name) { Name = name; }
    }

    public class Skeleton
    {
        public Skin Skin { get; private set; }

        /// <summary>
        /// Any name makes a new skin here; Spine throws ArgumentException when the skin is not
        /// found in the skeleton data.
        /// </summary>
        public void SetSkin(string skinName) => Skin = new Skin(skinName);

        // Blank data has no slots, so there is no pose to restore.
        public void SetSlotsToSetupPose() { }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly List<Queue<TrackEntry>> queues = new List<Queue<TrackEntry>>();
        internal readonly object owner;

        internal AnimationState(object owner) { this.owner = owner; }

        public AnimationStateData Data { get; } = new AnimationStateData();

        public event TrackEntryDelegate Complete;
        public event TrackEntryDelegate End;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Grow(trackIndex);
            queues[trackIndex].Clear();
            EndCurrent(trackIndex);
            return tracks[trackIndex] = new TrackEntry(animationName, loop, 0f);
        }

        // Queued to start once the entry before it has played delay seconds (blank data: at once when delay <= 0).
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Grow(trackIndex);
            var entry = new TrackEntry(animationName, loop, delay < 0f ? 0f : delay);
            if (tracks[trackIndex] == null) tracks[trackIndex] = entry;
            else queues[trackIndex].Enqueue(entry);
            return entry;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                queues[i].Clear();
                EndCurrent(i);
            }
        }

        internal string CurrentName(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex]?.name : null;

        // Blank data: a looping entry completes every frame, another once and ends; a queued entry then takes the track.
        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                entry.trackTime += delta;
                if (entry.loop || !entry.completed)
                {
                    entry.completed = true;
                    entry.OnComplete();
                    Complete?.Invoke(entry);
                    if (tracks[i] != entry) continue;
                }
                Queue<TrackEntry> queue = queues[i];
                if (queue.Count > 0 ? entry.trackTime >= queue.Peek().delay : !entry.loop)
                {
                    EndCurrent(i);
                    if (tracks[i] == null && queue.Count > 0) tracks[i] = queue.Dequeue();
                }
            }
        }

        void Grow(int trackIndex)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
                queues.Add(new Queue<TrackEntry>());
            }
        }

        void EndCurrent(int trackIndex)
        {
            TrackEntry entry = tracks[trackIndex];
            if (entry == null) return;
            tracks[trackIndex] = null;
            End?.Invoke(entry);
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        Spine.AnimationState animationState;
        Skeleton skeletonState;

        // Built for this component itself (a clone starts with its original's fields, so it builds its own).
        void Build()
        {
            if (animationState != null && ReferenceEquals(animationState.owner, this)) return;
            animationState = new Spine.AnimationState(this);
            skeletonState = new Skeleton();
        }

        public Spine.AnimationState AnimationState
        {
            get { Build(); return animationState; }
        }

        public Spine.AnimationState state => AnimationState;

        public Skeleton Skeleton
        {
            get { Build(); return skeletonState; }
        }

        public Skeleton skeleton => Skeleton;

        public string AnimationName
        {
            get => AnimationState.CurrentName(0);
            // This always plays track 0 without looping and restarts even when the name is
            // unchanged; Spine's SkeletonAnimation uses its loop field and leaves a running
            // animation of the same name alone.
            set => AnimationState.SetAnimation(0, value, false);
        }

        void Update() => AnimationState.Update(Time.deltaTime);
    }
}
