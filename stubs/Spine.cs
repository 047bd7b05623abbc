// Stand-in for the Spine runtime (Spine, Spine.Unity): no skeleton is drawn. AnimationState only keeps
// time, so that a TrackEntry's Complete event fires when its animation has played, and again on each
// loop. Every animation lasts TrackEntry.Duration.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        /// <summary>The fixed length of every animation, in seconds.</summary>
        public const float Duration = 1f;

        public readonly string AnimationName;
        public readonly bool Loop;
        public float TrackTime;
        internal float completeAt = Duration;

        public event Action<TrackEntry> Complete;

        internal TrackEntry(string animationName, bool loop)
        {
            AnimationName = animationName;
            Loop = loop;
        }

        internal void RaiseComplete()
        {
            completeAt = Loop ? completeAt + Duration : float.PositiveInfinity;
            Complete?.Invoke(this);
        }
    }

    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

        /// <summary>Replaces the track's entry; the replaced one raises no more events.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(animationName, loop);
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            m_Tracks.TryGetValue(trackIndex, out entry);
            return entry;
        }

        public void Update(float delta)
        {
            foreach (KeyValuePair<int, TrackEntry> track in new List<KeyValuePair<int, TrackEntry>>(m_Tracks))
            {
                TrackEntry entry = track.Value;
                entry.TrackTime += delta;
                // A Complete handler may set a new animation on this track, which stops the old entry.
                while (entry.TrackTime >= entry.completeAt && m_Tracks[track.Key] == entry)
                {
                    entry.RaiseComplete();
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [NonSerialized]
        private AnimationState m_State;

        public AnimationState AnimationState
        {
            get { return m_State ?? (m_State = new AnimationState()); }
        }

        private void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }

    /// <summary>The UI version of SkeletonAnimation.</summary>
    public class SkeletonGraphic : MonoBehaviour
    {
        [NonSerialized]
        private AnimationState m_State;

        public AnimationState AnimationState
        {
            get { return m_State ?? (m_State = new AnimationState()); }
        }

        private void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
