using UnityEngine;
using UnityEngine.UI;

public class RobotArmController : MonoBehaviour
{
    /// <summary>
    /// One transform per arm joint, J1 through J6, each with a matching slider below.
    /// </summary>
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
}
