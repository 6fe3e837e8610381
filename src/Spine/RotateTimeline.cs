/*
 * Spine timeline that keys one bone's rotation. frames holds time and angle pairs side by side;
 * Apply finds the keys around the given time, eases between their angles through the curve and
 * moves the bone toward the result by alpha.
 */
namespace Spine
{
	public class RotateTimeline : CurveTimeline
	{
		protected const int PREV_FRAME_TIME = -2;
		protected const int FRAME_VALUE = 1;

		internal int boneIndex;
		internal float[] frames;

		public RotateTimeline(int frameCount)
			: base(frameCount)
		{
			// Two floats per keyframe: time at the even index, angle right after it, so
			// SetFrame(3, t, a) writes slots 6 and 7.
			frames = new float[frameCount << 1];
		}

		public int BoneIndex
		{
			get
			{
				return boneIndex;
			}
			set
			{
				boneIndex = value;
			}
		}

		public float[] Frames
		{
			get
			{
				return frames;
			}
			set
			{
				frames = value;
			}
		}

		public void SetFrame(int frameIndex, float time, float angle)
		{
			frameIndex <<= 1;
			frames[frameIndex] = time;
			frames[frameIndex + FRAME_VALUE] = angle;
		}

		public override void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha)
		{
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones.Items[boneIndex];
			float amount;

			if (time >= frames[frames.Length - 2])
			{ // Time is after last frame.
				// Wrapping into [-180, 180] turns the bone the short way: setup 0, key 170 and
				// current -170 give 340, which wraps to -20.
				amount = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
				while (amount > 180) amount -= 360;
				while (amount < -180) amount += 360;
				bone.rotation += amount * alpha;
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, 2);
			float prevFrameValue = frames[frameIndex - 1];
			float frameTime = frames[frameIndex];
			// With the previous key at 1 s, the next at 2 s and time 1.25, percent = 1 - (-0.75 /
			// -1) = 0.25; it is clamped to [0, 1] and eased by the previous key's curve.
			float percent = 1 - (time - frameTime) / (frames[frameIndex + PREV_FRAME_TIME] - frameTime);
			percent = GetCurvePercent((frameIndex >> 1) - 1,
				percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			amount = frames[frameIndex + FRAME_VALUE] - prevFrameValue;
			while (amount > 180) amount -= 360;
			while (amount < -180) amount += 360;
			amount = bone.data.rotation + (prevFrameValue + amount * percent) - bone.rotation;
			while (amount > 180) amount -= 360;
			while (amount < -180) amount += 360;
			// An alpha of 1 sets the bone fully to the keyed angle; smaller values blend in from
			// its current rotation.
			bone.rotation += amount * alpha;
		}
	}
}
