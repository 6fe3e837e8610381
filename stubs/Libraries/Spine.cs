// Stand-in for the pieces of the Spine runtime that src/Spine/RotateTimeline.cs and PlayerControl use:
// the skeleton's bones, the curve timeline with its frame count, the key search, and the animation
// component, which keeps the name of the animation set on it (it draws nothing).
using UnityEngine;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items;
        public ExposedList(params T[] items) { Items = items; }
    }

    public class BoneData
    {
        public float rotation;
    }

    public class Bone
    {
        public BoneData data = new BoneData();
        public float rotation;
    }

    public class Skeleton
    {
        public ExposedList<Bone> bones;
    }

    public class Event { }

    public class Animation
    {
        /// <summary>The index of the first key, step values apart, whose value is greater than target.</summary>
        internal static int binarySearch(float[] values, float target, int step)
        {
            int low = 0, high = values.Length / step - 1;
            while (low < high)
            {
                int middle = (low + high) / 2;
                if (values[middle * step] > target) high = middle;
                else low = middle + 1;
            }
            return low * step;
        }
    }

    public abstract class CurveTimeline
    {
        public int FrameCount { get; private set; }

        protected CurveTimeline(int frameCount) { FrameCount = frameCount; }

        /// <summary>Linear, the one curve here: the eased share is the share itself.</summary>
        public float GetCurvePercent(int frameIndex, float percent) { return percent; }

        public abstract void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);
    }

    public class AnimationState
    {
        public string current;
        public void SetAnimation(int trackIndex, string animationName, bool loop) { current = animationName; }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public AnimationState state = new AnimationState();
    }
}
