using UnityEngine;
using Xunit;

public class SolverTests : EngineTest
{
    /// <summary>A base joint about X, a wrist about Z a metre above, and an end effector a metre above that.</summary>
    private static SolverCCD Chain()
    {
        Transform j1 = new GameObject("J1").transform, j2 = new GameObject("J2").transform, tip = new GameObject("Tip").transform;
        j2.SetParent(j1);
        j2.localPosition = new Vector3(0, 1, 0);
        tip.SetParent(j2);
        tip.localPosition = new Vector3(0, 1, 0);
        return new SolverCCD
        {
            Joints = new[]
            {
                new RobotJoint { JointTransform = j1, Axis = RobotJoint.RotationAxis.X },
                new RobotJoint { JointTransform = j2, Axis = RobotJoint.RotationAxis.Z, MinLimit = -20, MaxLimit = 20 },
            },
            EndEffector = tip,
            MaxIterations = 2,
        };
    }

    // Each joint turns toward the target about its axis, by up to 6 degrees a pass and the last joint
    // by up to 15, within its limits; under half a degree is dropped.
    [Theory]
    [InlineData(-1f, 1f, 1f, new[] { 15f, 6f, 20f, 12f })]
    [InlineData(1f, 1f, 1f, new[] { -15f, 6f, -20f, 12f })]
    [InlineData(0.008f, 2f, 0f, new[] { 0f, 0f, 0f, 0f })]
    public void SolveIKStepsEachJointLastToFirstEveryPass(float x, float y, float z, float[] expected)
    {
        var target = new Frame { Position = new Vector3(x, y, z), Rotation = Quaternion.identity };

        float[] angles = Chain().SolveIK(target);

        Assert.Equal(expected, angles);
    }

    [Fact]
    public void SolveIKStopsAfterOnePassOnceTheEndEffectorIsOnTheTarget()
    {
        var target = new Frame { Position = new Vector3(0, 2, 0), Rotation = Quaternion.identity };

        float[] angles = Chain().SolveIK(target);

        Assert.Equal(new[] { 0f, 0f }, angles);
        Assert.Contains("Solved!", Lines);
    }

    [Fact]
    public void SolveIKWithoutJointsReturnsNull()
    {
        var solver = new SolverCCD { Joints = new RobotJoint[0] };

        Assert.Null(solver.SolveIK(new Frame { Rotation = Quaternion.identity }));
    }
}
