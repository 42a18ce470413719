/*
 * One revolute joint: it clamps a requested angle to its limits, stores it, and turns its
 * transform about one local axis.
 */
using UnityEngine;

[System.Serializable]
public class RobotJoint
{
    public Transform JointTransform;   // Assign here in Inspector
    public RotationAxis Axis = RotationAxis.Y;
    public float MinLimit = -180f;
    public float MaxLimit = 180f;

    public enum RotationAxis { X, Y, Z }

    [HideInInspector] public float CurrentValue = 0f;

    /// <summary>
    /// Resets only the stored angle; the transform keeps its pose until SetValue runs.
    /// </summary>
    public void Init()
    {
        CurrentValue = 0f;
    }

    public void SetValue(float angleDeg)
    {
        float clampedAngle = Mathf.Clamp(angleDeg, MinLimit, MaxLimit);
        CurrentValue = clampedAngle;
        Vector3 axis = Vector3.zero;

        switch (Axis)
        {
            case RotationAxis.X: axis = Vector3.right; break;
            case RotationAxis.Y: axis = Vector3.up; break;
            case RotationAxis.Z: axis = Vector3.forward; break;
        }

        // The rotation is absolute, not added to the previous one; e.g. a request of 200 with
        // limits of ±180 becomes 180 about that axis.
        JointTransform.localRotation = Quaternion.AngleAxis(clampedAngle, axis);
    }

    public float GetValue()
    {
        return CurrentValue;
    }
}
