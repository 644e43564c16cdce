// Stand-in for the Spine runtime's Spine namespace (Esoteric Software's skeletal animation, not available here):
// AnimationState, TrackEntry, Animation and Skeleton. There is no skeleton data: any animation name is taken as it is.
using System.Collections.Generic;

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
        public bool Loop { get; set; }
        public int TrackIndex { get; internal set; }
    }

    // Holds the animation set on each track, so the current one can be read back.
    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { Animation = new Animation(animationName), Loop = loop, TrackIndex = trackIndex };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return tracks.TryGetValue(trackIndex, out var entry) ? entry : null;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }
    }

    public class Skeleton
    {
        // No bones or slots here: the setup pose is the only pose.
        public void SetToSetupPose() { }
    }
}
