// Stand-in for the Spine runtime (namespace Spine, skeletal animation): only the members the game calls; there is no art, so a skeleton holds the bones and attachments asked for and an animation only lasts its length.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        public float r = 1f;
        public float g = 1f;
        public float b = 1f;
        public float a = 1f;

        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
        readonly Dictionary<string, string> attachments = new Dictionary<string, string>();

        // The skeleton's art is missing, so a bone is made (in its setup pose) the first time it is asked for.
        public Bone FindBone(string boneName)
        {
            if (!bones.TryGetValue(boneName, out Bone bone))
            {
                bone = new Bone();
                bones[boneName] = bone;
            }
            return bone;
        }

        public void SetAttachment(string slotName, string attachmentName)
        {
            attachments[slotName] = attachmentName;
        }

        internal string GetAttachment(string slotName)
        {
            return slotName != null && attachments.TryGetValue(slotName, out string name) ? name : null;
        }
    }

    public class Bone
    {
        public float scaleX = 1f;
        public float scaleY = 1f;

        public float Y { get; set; }
    }

    public class BoundingBoxAttachment
    {
        internal BoundingBoxAttachment()
        {
        }
    }

    public class TrackEntry
    {
        internal readonly string animationName;
        internal readonly float endTime;
        internal readonly bool loop;
        internal float time;
        internal float delay;
        internal TrackEntry next;

        // Fired when the entry stops being the track's current one: replaced, cleared, or (not looping) played to its end.
        public event AnimationState.StartEndDelegate End;

        internal TrackEntry(string animationName, float endTime, bool loop)
        {
            this.animationName = animationName;
            this.endTime = endTime;
            this.loop = loop;
        }

        internal void OnEnd(AnimationState state, int trackIndex)
        {
            End?.Invoke(state, trackIndex);
        }
    }

    // Tracks of animations, each a current entry and a queue; Update (each frame) moves time on, starts queued entries
    // and ends a non-looping entry that has played its length.
    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);

        readonly Func<string, float> lengthOf;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        internal AnimationState(Func<string, float> lengthOf)
        {
            this.lengthOf = lengthOf;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(animationName, lengthOf(animationName), loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry(animationName, lengthOf(animationName), loop);
            TrackEntry last = trackIndex < tracks.Count ? tracks[trackIndex] : null;
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null)
            {
                last = last.next;
            }
            last.next = entry;
            entry.delay = delay <= 0f ? delay + last.endTime : delay;
            return entry;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                ClearTrack(i);
            }
        }

        internal void ClearTrack(int trackIndex)
        {
            if (trackIndex >= tracks.Count || tracks[trackIndex] == null)
            {
                return;
            }
            TrackEntry old = tracks[trackIndex];
            tracks[trackIndex] = null;
            old.OnEnd(this, trackIndex);
        }

        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null)
                {
                    continue;
                }
                current.time += delta;
                TrackEntry next = current.next;
                if (next != null)
                {
                    if (current.time >= next.delay)
                    {
                        next.time = current.time - next.delay;
                        SetCurrent(i, next);
                    }
                }
                else if (!current.loop && current.time >= current.endTime)
                {
                    ClearTrack(i);
                }
            }
        }

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            TrackEntry old = tracks[trackIndex];
            tracks[trackIndex] = entry;
            if (old != null)
            {
                old.OnEnd(this, trackIndex);
            }
        }
    }
}
