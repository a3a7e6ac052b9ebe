// Stand-in for the Spine runtime (namespace Spine): skeleton data holds its animations by name, and an
// AnimationState holds the track entry set on each track; no events are keyed here, and nothing is posed or drawn.
using System;
using System.Collections.Generic;

namespace Spine
{
    // Items is kept exactly Count long.
    public class ExposedList<T>
    {
        public T[] Items = new T[0];

        internal int Count;

        public void Add(T item)
        {
            Array.Resize(ref Items, Count + 1);
            Items[Count++] = item;
        }
    }

    public class EventData
    {
        public string Name { get; }
    }

    public class Event
    {
        public EventData Data { get; }
    }

    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; }

        public float Duration { get; }
    }

    public class SkeletonData
    {
        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();

        // Null when no animation has the name.
        internal Animation FindAnimation(string animationName)
        {
            for (int i = 0; i < Animations.Count; i++)
            {
                if (Animations.Items[i].Name == animationName)
                {
                    return Animations.Items[i];
                }
            }

            return null;
        }
    }

    public class Skeleton
    {
        public float ScaleX { get; set; } = 1f;

        // No skins or slots are posed here.
        public void SetSkin(string skinName)
        {
        }

        public void SetSlotsToSetupPose()
        {
        }
    }

    public class TrackEntry
    {
        internal TrackEntry(Animation animation)
        {
            Animation = animation;
        }

        public Animation Animation { get; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        private readonly SkeletonData data;

        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        internal AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        public event TrackEntryEventDelegate Event;

        // As Spine does, an animation the data does not hold is an error.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var animation = data.FindAnimation(animationName);
            if (animation == null)
            {
                throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            }

            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }

            return tracks[trackIndex] = new TrackEntry(animation);
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;
    }
}
