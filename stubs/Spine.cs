// Stand-in for the Spine runtime's SkeletonGraphic and AnimationState. Not Spine: no skeleton
// data and no drawing; AnimationState only records what each track plays.
using System.Collections.Generic;
using UnityEngine.UI;

namespace Spine
{
    public class Animation
    {
        public Animation(string name) { Name = name; }

        public string Name { get; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

        /// <summary>
        /// Any name is accepted and a new Animation is made for it; Spine looks the name up in the
        /// skeleton data and throws when it is missing.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { Animation = new Animation(animationName), Loop = loop };
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            m_Tracks.TryGetValue(trackIndex, out var entry);
            return entry;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        public string startingAnimation;

        public AnimationState AnimationState { get; } = new AnimationState();
    }
}
