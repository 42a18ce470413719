/*
 * Moves a joint chain so the end effector reaches a target position by cyclic coordinate descent.
 * Each iteration walks the joints from last to first and turns each one about its own axis, so
 * that the pivot-to-end direction swings toward the pivot-to-target direction, capped per step.
 * Joints move in the scene as this runs, so each joint sees the moves made before it in the same
 * pass. Only target.Position steers the result; target.Rotation is only logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SolverCCD
{
    public RobotJoint[] Joints;
    public Transform EndEffector;
    
    public int MaxIterations = 32;
    public float PositionTolerance = 0.005f;        // 5 mm
    public float OrientationToleranceDeg = 2f;      // ~2 deg
    public float MaxStepDegrees = 6f;               // Biar tidak terlalu heboh move
    public float WristMaxStepDegrees = 15f;         // Biar tidak terlalu heboh putar wrist

    [Range(0f, 1f)] public float SmoothFactor = 0.8f;
    public float ProjectionEpsilon = 1e-6f;

    /// <summary>
    /// Returns every angle set, one per joint per pass in visiting order; e.g. six joints solved in
    /// the third pass give 18 values, and the last six are the final pose from joint 5 down to
    /// joint 0.
    /// </summary>
    public float[] SolveIK(Frame target)
    {
        List<float> path = new List<float>();

        for (int iter = 0; iter < MaxIterations; iter++)
        {
            bool solved = true;
            for (int i = Joints.Length - 1; i >= 0; i--)
            {
                // Hitung error posisi
                Debug.Log($"TARGET FRAME: {target.Position}\t{target.Rotation}");
                // Both vectors start at this joint's world pivot, so the angle computed below
                // turns the end direction onto the target direction as seen from this joint.
                Vector3 toTarget = target.Position - Joints[i].JointTransform.position;
                Debug.Log($"To target {toTarget}");
                Vector3 toEnd = EndEffector.position - Joints[i].JointTransform.position;
                Debug.Log($"Target{target.Position}");
                Debug.Log($"End effector{EndEffector.position}");
                // Solved only when the end effector lies within tolerance of the target position.
                if ((target.Position - EndEffector.position).magnitude > PositionTolerance)
                    solved = false;

                Vector3 axis = Vector3.zero;
                float step;
                float currentAngle;
                float angle;
                switch (Joints[i].Axis)
                {
                        case RobotJoint.RotationAxis.X:
                            // This is the world direction of the joint's local X, the same axis
                            // SetValue rotates about, so the measured angle is one this joint can
                            // supply.
                            axis = Joints[i].JointTransform.right.normalized;
                            // Only the last joint uses the wrist cap: a wanted turn of 40 degrees
                            // becomes 15 there and 6 elsewhere.
                            step = (i == Joints.Length - 1) ? WristMaxStepDegrees : MaxStepDegrees;
                            currentAngle = Joints[i].GetValue();

                            angle = Vector3.SignedAngle(Vector3.ProjectOnPlane(toEnd, axis), Vector3.ProjectOnPlane(toTarget, axis), axis);
                            // The turn about axis that brings the end effector toward the target,
                            // -180 to 180, so the step clamp keeps the sign.
                            if (angle >= 180f) angle -= 360f;   // normalisasi
                            angle = Mathf.Clamp(angle, -step, step);

                            // A deadband: turns under half a degree become zero, so a joint that
                            // already points well stops nudging.
                            if (angle > -0.5 && angle < 0.5) { angle = 0; }

                            // The new angle builds on the stored value, not on the transform; e.g.
                            // 10 plus 6 gives 16, which is cut to 12 if MaxLimit is 12.
                            Joints[i].SetValue(Mathf.Clamp(currentAngle + angle, Joints[i].MinLimit, Joints[i].MaxLimit));
                            // The angle is read back after clamping, so the recorded value is the
                            // one actually applied.
                            path.Add(Joints[i].GetValue());
                        break;
                        
                        case RobotJoint.RotationAxis.Y:
                            axis = Joints[i].JointTransform.up.normalized;
                            step = (i == Joints.Length - 1) ? WristMaxStepDegrees : MaxStepDegrees;
                            currentAngle = Joints[i].GetValue();

                            angle = Vector3.SignedAngle(Vector3.ProjectOnPlane(toEnd, axis), Vector3.ProjectOnPlane(toTarget, axis), axis);
                            if (angle >= 180f) angle -= 360f;   // normalisasi
                            angle = Mathf.Clamp(angle, -step, step);
                            if (angle > -0.5 && angle < 0.5) { angle = 0; }

                            Joints[i].SetValue(Mathf.Clamp(currentAngle + angle, Joints[i].MinLimit, Joints[i].MaxLimit));
                            path.Add(Joints[i].GetValue());
                        break;
                        
                        case RobotJoint.RotationAxis.Z:
                            axis = Joints[i].JointTransform.forward.normalized;
                            step = (i == Joints.Length - 1) ? WristMaxStepDegrees : MaxStepDegrees;
                            currentAngle = Joints[i].GetValue();

                            angle = Vector3.SignedAngle(Vector3.ProjectOnPlane(toEnd, axis), Vector3.ProjectOnPlane(toTarget, axis), axis);
                            if (angle >= 180f) angle -= 360f;   // normalisasi
                            angle = Mathf.Clamp(angle, -step, step);
                            if (angle > -0.5 && angle < 0.5) { angle = 0; }

                            Joints[i].SetValue(Mathf.Clamp(currentAngle + angle, Joints[i].MinLimit, Joints[i].MaxLimit));
                            path.Add(Joints[i].GetValue());
                        break;
                        
                }
            }
            // Rewrites every joint's rotation from its stored angle once the pass is over.
            ApplyJointLimits();

            // This is true only if the end effector was within tolerance at every joint visit of
            // this pass, each check made before that joint moved.
            if (solved)
            {
                Debug.Log("Solved!");
                // Solution found
                break;
            }
        }
        // The list is empty only when no joint was ever visited: MaxIterations of zero or less, or
        // no joints.
        if (path.Count == 0)
        {
            return null; // No solution found
        }
        Debug.Log("CONSOLE FROM RETURN");
        for (int i = 0; i < path.Count; i++)
        {
            Debug.Log($"Angle {i}: {path[i]}");
        }
        return path.ToArray();
    }

    private void ApplyJointLimits()
    {
        // SetValue clamps each angle into MinLimit .. MaxLimit.
        foreach (var joint in Joints) joint.SetValue(joint.GetValue());
    }
}
