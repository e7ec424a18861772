// A plain stand-in of the Spine runtime for Unity: only the members that the game's scripts call.
// There is no skeleton data, so a non-looping animation ends at the next Update.
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public class Skeleton
    {
        public void SetToSetupPose() { }
    }

    public class TrackEntry
    {
        internal string animation;
        internal bool loop, completed;
        public override string ToString() => animation;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;

        /// <summary>Each track's entries, the current one first.</summary>
        readonly Dictionary<int, List<TrackEntry>> tracks = new Dictionary<int, List<TrackEntry>>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            tracks[trackIndex] = new List<TrackEntry>();
            return AddAnimation(trackIndex, animationName, loop, 0);
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry { animation = animationName, loop = loop };
            if (!tracks.ContainsKey(trackIndex)) tracks[trackIndex] = new List<TrackEntry>();
            tracks[trackIndex].Add(entry);
            return entry;
        }

        public void ClearTracks() => tracks.Clear();

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var entries) ? entries.FirstOrDefault() : null;

        /// <summary>A non-looping current entry completes, and the next queued one becomes current.</summary>
        internal void Update()
        {
            foreach (var entries in tracks.Values.Where(e => e.Count > 0 && !e[0].loop && !e[0].completed).ToList())
            {
                entries[0].completed = true;
                Complete?.Invoke(entries[0]);
                if (entries.Count > 1) entries.RemoveAt(0);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public AnimationState state = new AnimationState();
        public Skeleton skeleton = new Skeleton();
        public AnimationState AnimationState => state;
        void Update() => state.Update();
    }
}
