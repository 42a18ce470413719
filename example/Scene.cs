using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: the scene a user would build in the editor, built in code. The GameObject
/// "RobotArm" holds RobotController and RobotArmController, with its fields set as in the Inspector.
/// </summary>
public static class Scene
{
    public static RobotController Build()
    {
        var axes = new[] { RobotJoint.RotationAxis.Y, RobotJoint.RotationAxis.Z, RobotJoint.RotationAxis.Z,
                           RobotJoint.RotationAxis.X, RobotJoint.RotationAxis.Z, RobotJoint.RotationAxis.X };
        var offsets = new[] { new Vector3(0, 0.2f, 0), new Vector3(0, 0.3f, 0), new Vector3(0, 0.5f, 0),
                              new Vector3(0.2f, 0.1f, 0), new Vector3(0.2f, 0, 0), new Vector3(0.1f, 0, 0) };
        var holder = new GameObject("RobotArm");
        var robot = holder.AddComponent<RobotController>();
        var arm = holder.AddComponent<RobotArmController>();
        robot.Joints = new RobotJoint[6];

        // J1 .. J6, each the child of the one before, and a slider for each.
        Transform joint = holder.transform;
        for (int k = 0; k < 6; k++)
        {
            joint = Place($"J{k + 1}", joint, offsets[k], Quaternion.identity);
            robot.Joints[k] = new RobotJoint { JointTransform = joint, Axis = axes[k], MinLimit = -170f, MaxLimit = 170f };
            var slider = new GameObject($"SliderJ{k + 1}").AddComponent<Slider>();
            slider.minValue = -180f;
            slider.maxValue = 180f;
            // The Inspector sets each field by its name.
            typeof(RobotArmController).GetField($"J{k + 1}").SetValue(arm, joint);
            typeof(RobotArmController).GetField($"sliderJ{k + 1}").SetValue(arm, slider);
        }
        robot.EndEffector = Place("EndEffector", joint, new Vector3(0.1f, 0, 0), Quaternion.identity);

        robot.Target0 = Place("Target0", null, new Vector3(0.5f, 0.6f, 0.2f), Quaternion.Euler(0, 30, 0));
        robot.Target1 = Place("Target1", null, new Vector3(0.6f, 0, 0.3f), Quaternion.identity);
        robot.Target2 = Place("Target2", null, new Vector3(0.6f, 0, -0.3f), Quaternion.identity);
        robot.Target3 = Place("Target3", null, new Vector3(-0.4f, 0, 0.5f), Quaternion.identity);
        robot.objectPrefab = new GameObject("Box").transform;
        robot.armAnimator = holder.AddComponent<Animator>();
        return robot;
    }

    private static Transform Place(string name, Transform parent, Vector3 localPosition, Quaternion localRotation)
    {
        Transform placed = new GameObject(name).transform;
        placed.SetParent(parent);
        placed.localPosition = localPosition;
        placed.localRotation = localRotation;
        return placed;
    }
}
