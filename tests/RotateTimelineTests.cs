/*
 * Builds a three-key rotation timeline (350, 10 and 30 degrees at times 0, 1 and 2) and applies it
 * to a single bone. At 0.25 the short way from 350 to 10 is +20, giving 355, which normalizes to
 * -5. At 1.5 with alpha 0.5, the target 20 blends halfway from 0 to 10. Past the last key, the
 * result holds 30 plus the bone's 10 setup rotation, giving 40.
 */
using Spine;
using Xunit;

public class RotateTimelineTests
{
    [Fact]
    public void Apply_TurnsTheBoneTheShortWayHoldsAfterTheLastKeyAndBlends()
    {
        var timeline = new RotateTimeline(3) { BoneIndex = 0 };
        timeline.SetFrame(0, 0, 350);
        timeline.SetFrame(1, 1, 10);
        timeline.SetFrame(2, 2, 30);
        var bone = new Bone();
        var skeleton = new Skeleton { bones = new ExposedList<Bone>(bone) };

        timeline.Apply(skeleton, 0, 0.25f, null, 1);
        Assert.Equal(-5, bone.rotation, 3);

        bone.rotation = 0;
        timeline.Apply(skeleton, 0, 1.5f, null, 0.5f);
        Assert.Equal(10, bone.rotation, 3);

        bone.data.rotation = 10;
        timeline.Apply(skeleton, 0, 5, null, 1);
        Assert.Equal(40, bone.rotation, 3);
    }
}
