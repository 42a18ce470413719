/*
 * Tests MotionPlanner's path and copy helpers and RobotJoint's clamped rotation, building fresh
 * frames or a fresh joint in each test and checking them with xUnit asserts and EngineTest's Near.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MotionTests : EngineTest
{
    [Fact]
    public void GeneratePathRunsFromStartToEndInclusive()
    {
        var planner = new MotionPlanner();
        var start = new Frame { Position = Vector3.zero, Rotation = Quaternion.identity };
        var end = new Frame { Position = new Vector3(4, 0, 0), Rotation = Quaternion.AngleAxis(90, Vector3.up) };

        Frame[] path = planner.GeneratePath(start, end, 5);

        // From x = 0 to x = 4 in 5 frames the step is 4 / (5 − 1) = 1, so both ends are included.
        Assert.Equal(new[] { 0f, 1f, 2f, 3f, 4f }, path.Select(f => f.Position.x));
        // Frame 2 of 5 is halfway, so the 90-degree turn about up should be 45 degrees there.
        path[2].Rotation.ToAngleAxis(out float halfway, out _);
        Assert.Equal(45f, halfway, 3);
        // A single frame is the end frame, not the start.
        Assert.Equal(4f, planner.GeneratePath(start, end, 1).Single().Position.x);
        Assert.Empty(planner.GeneratePath(start, end, 0));
    }

    [Fact]
    public void RepeatFrameMakesIndependentCopies()
    {
        var source = new Frame { Position = new Vector3(1, 2, 3), Rotation = Quaternion.identity };

        Frame[] copies = new MotionPlanner().RepeatFrame(source, 3);
        // Changing the first copy must not reach the source or the second copy.
        copies[0].Position = Vector3.zero;

        Assert.Equal(3, copies.Length);
        Assert.Equal(1f, source.Position.x);
        Assert.Equal(1f, copies[1].Position.x);
    }

    [Theory]
    [InlineData(RobotJoint.RotationAxis.X, 1, 0, 0)]
    [InlineData(RobotJoint.RotationAxis.Y, 0, 1, 0)]
    [InlineData(RobotJoint.RotationAxis.Z, 0, 0, 1)]
    public void SetValueClampsAndTurnsAboutTheJointsAxis(RobotJoint.RotationAxis axis, float x, float y, float z)
    {
        // With limits of −30 and 30, a request of 50 clamps to 30.
        var joint = new RobotJoint { JointTransform = new GameObject("J").transform, Axis = axis, MinLimit = -30, MaxLimit = 30 };

        joint.SetValue(50);

        Assert.Equal(30f, joint.GetValue());
        // The turn axis must be the unit vector that matches the enum value in each InlineData
        // row.
        joint.JointTransform.localRotation.ToAngleAxis(out float angle, out Vector3 turnedAbout);
        Assert.Equal(30f, angle, 3);
        Near(new Vector3(x, y, z), turnedAbout);
    }
}
