/*
 * Builds the robot scene with Scene.Build, drives it through EngineLoop and checks the
 * controller's start-up solve, spawning, timed move cycle, pick delay and slider wiring. The
 * checks read the captured log Lines and transform state.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The scripts as example/ joins them, started and run by the loop.</summary>
public class SceneTests : EngineTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own scene.
    /// </summary>
    private readonly RobotController robot;

    public SceneTests()
    {
        robot = Scene.Build();
    }

    [Fact]
    public void StartSolvesTowardTarget0AndSetsEachJointToTheSolversLastPass()
    {
        EngineLoop.Run(0);
        // After start-up the end effector must lie within 5 mm of Target0.
        Assert.True((robot.EndEffector.position - robot.Target0.position).magnitude < 0.005f);

        // The solver logs what it returns as "Angle i: value", one a joint a pass, last joint first.
        float[] angles = Lines.Where(l => l.StartsWith("Angle ")).Select(l => float.Parse(l.Split(": ")[1])).ToArray();
        // The last pass logs joint 0 last, so joint k is compared with the k-th angle from the
        // end. For example, joint 0 takes the final logged value.
        for (int k = 0; k < robot.Joints.Length; k++)
            Assert.Equal(angles[angles.Length - 1 - k], robot.Joints[k].GetValue());
        Assert.Contains("Joints Angles set!", Lines);
    }

    [Fact]
    public void StartWithoutJointsLogsThatSolveIKFailed()
    {
        // SolverTests shows that an empty chain makes SolveIK return null, which start-up should
        // report as a failure.
        robot.Joints = new RobotJoint[0];

        EngineLoop.Run(0);

        Assert.Contains("SolveIK Failed!", Lines);
    }

    [Fact]
    public void StartSpawnsTheObjectOnceAndTakesItsOwnAnimatorWhenUnassigned()
    {
        // The assigned animator is kept and then cleared, so start-up has to find it again on the
        // robot and log a line naming it.
        Animator own = robot.armAnimator;
        robot.armAnimator = null;

        EngineLoop.Run(0);

        Transform spawned = robot.objectToManipulate;
        // Unity names an instantiated copy with a "(Clone)" suffix.
        Assert.Equal("Box(Clone)", spawned.name);
        Near(robot.Target1.position, spawned.position);
        Rigidbody body = spawned.GetComponent<Rigidbody>();
        Assert.True(body.isKinematic && !body.useGravity);
        Assert.Contains(Lines, l => l.Contains("armAnimator"));
        Assert.Same(own, robot.armAnimator);

        // Later calls move the same object, and a Rigidbody already there keeps its settings.
        body.useGravity = true;
        // A second spawn must move the existing object rather than create another one.
        robot.SpawnObjectAt(robot.Target2);
        Assert.Same(spawned, robot.objectToManipulate);
        Near(robot.Target2.position, spawned.position);
        Assert.True(spawned.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void TheCycleMovesToTarget1ThenTwoSecondsLaterToTarget3()
    {
        EngineLoop.Run(5f);

        string[] lines = Lines;
        int first = Array.FindIndex(lines, l => l.EndsWith("Moving \"Box(Clone)\" to \"Target1\" in 4s"));
        int second = Array.FindIndex(lines, l => l.EndsWith("Moving \"Box(Clone)\" to \"Target3\" in 4s"));
        Assert.True(first >= 0 && second > first);
        // Each log line begins with its time in brackets, and At reads the number between the "["
        // and the "]".
        float At(string line) => float.Parse(line.Substring(1, line.IndexOf(']') - 1));
        // The second move must start between 2 and 2.1 seconds after the first.
        Assert.InRange(At(lines[second]) - At(lines[first]), 2f, 2.1f);
        foreach (int move in new[] { first, second })
        {
            // The 90 lines after each move line are checked for 30 position logs equal to the
            // object's final position and 30 logs of the fixed rotation.
            string[] frames = lines.Skip(move + 2).Take(90).ToArray();
            Assert.Equal(30, frames.Count(l => l == $"Position: {robot.objectToManipulate.position}"));
            Assert.Equal(30, frames.Count(l => l == $"Rotation: {Quaternion.Euler(90, 90, 0)}"));
        }
    }

    [Fact]
    public void PlayPickLogsOnlyAfterHalfASecond()
    {
        robot.StartCoroutine(new RobotController.PickDropHandler().PlayPick(robot));

        // 0.4 s is under the 0.5 s delay, and the next 0.2 s carries the total past it.
        EngineLoop.Run(0.4f);
        Assert.DoesNotContain("HANDLING: Pick action...", Lines);
        EngineLoop.Run(0.2f);
        Assert.Contains("HANDLING: Pick action...", Lines);
    }

    [Fact]
    public void EachSliderTurnsItsJointAboutItsAxis()
    {
        EngineLoop.Run(0);
        var arm = robot.GetComponent<RobotArmController>();
        Slider[] sliders = { arm.sliderJ1, arm.sliderJ2, arm.sliderJ3, arm.sliderJ4, arm.sliderJ5, arm.sliderJ6 };
        Transform[] joints = { arm.J1, arm.J2, arm.J3, arm.J4, arm.J5, arm.J6 };
        Vector3[] axes = { Vector3.up, Vector3.forward, Vector3.forward, Vector3.right, Vector3.forward, Vector3.right };

        for (int k = 0; k < 6; k++)
        {
            sliders[k].value = -45f;
            Vector3 probe = new Vector3(1, 2, 3);
            // The rotations are compared by their effect on a probe vector, because q and −q
            // describe the same turn.
            Near(Quaternion.AngleAxis(-45f, axes[k]) * probe, joints[k].localRotation * probe);
        }
    }
}
