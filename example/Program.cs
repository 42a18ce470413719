// The start: dotnet run --project example -- [seconds] [J1 .. J6 slider degrees]
// Builds the scene, runs the engine's loop for the simulated seconds (the scripts log to the
// console), sets the sliders as a user dragging them would, and uses the Input System wrapper.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

float[] numbers = args.Select(arg => float.Parse(arg, CultureInfo.InvariantCulture)).ToArray();
RobotController robot = Scene.Build();
// Five seconds hold one whole cycle of RepeatingMoveObject: both moves and both waits.
EngineLoop.Run(numbers.Length > 0 ? numbers[0] : 5f);

if (numbers.Length > 1)
{
    var arm = robot.GetComponent<RobotArmController>();
    Slider[] sliders = { arm.sliderJ1, arm.sliderJ2, arm.sliderJ3, arm.sliderJ4, arm.sliderJ5, arm.sliderJ6 };
    for (int k = 1; k < numbers.Length && k <= sliders.Length; k++)
        sliders[k - 1].value = numbers[k];
    foreach (RobotJoint joint in robot.Joints)
    {
        Transform turned = joint.JointTransform;
        turned.localRotation.ToAngleAxis(out float angle, out Vector3 axis);
        // A joint turns about its own axis alone, so the turned axis is that one or its opposite.
        float degrees = axis.x + axis.y + axis.z < 0 ? -angle : angle;
        Console.WriteLine($"{turned.name} turned {degrees:F1} degrees about {joint.Axis}: local rotation {turned.localRotation}");
    }
}

// A script of the scene would use the "Play" map like this; Space stands for the user's key.
var input = new InputSystem_Actions();
input.Enable();
input.play.AddCallbacks(new NewActionLogger());
var keyboard = new InputDevice("Keyboard");
keyboard.SetPressed("space", true);
keyboard.SetPressed("space", false);
input.Dispose();

class NewActionLogger : InputSystem_Actions.IPlayActions
{
    public void OnNewaction(InputAction.CallbackContext context) => Debug.Log($"\"{context.action.name}\" {context.phase}");
}
