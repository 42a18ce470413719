/*
 * Lets six UI sliders pose six arm joints directly: Start wires each slider to one joint and a
 * fixed local axis, and every later slider change sets that joint's rotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobotArmController : MonoBehaviour
{
    [Header("Joints")]
    public Transform J1;
    public Transform J2;
    public Transform J3;
    public Transform J4;
    public Transform J5;
    public Transform J6;
    private enum Axis { X, Y, Z }

    [Header("UI Sliders")]
    public Slider sliderJ1;
    public Slider sliderJ2;
    public Slider sliderJ3;
    public Slider sliderJ4;
    public Slider sliderJ5;
    public Slider sliderJ6;

    void Start()
    {
        // Each slider's value, in degrees, becomes its joint's local rotation about the joint's axis.
        Drive(sliderJ1, J1, Axis.Y);
        Drive(sliderJ2, J2, Axis.Z);
        Drive(sliderJ3, J3, Axis.Z);
        Drive(sliderJ4, J4, Axis.X);
        Drive(sliderJ5, J5, Axis.Z);
        Drive(sliderJ6, J6, Axis.X);
    }

    private void Drive(Slider slider, Transform joint, Axis axis)
    {
        Vector3 direction = axis == Axis.X ? Vector3.right : axis == Axis.Y ? Vector3.up : Vector3.forward;
        // Sets an absolute rotation, replacing any earlier one, and runs only when the value
        // changes, so a slider's starting value is not applied until the slider is moved.
        slider.onValueChanged.AddListener(degrees => joint.localRotation = Quaternion.AngleAxis(degrees, direction));
    }
}
