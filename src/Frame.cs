/*
 * A pose, world position plus rotation, passed between planner, solver and controller.
 */
using UnityEngine;

public class Frame
{
    public Vector3 Position;
    public Quaternion Rotation;
}
