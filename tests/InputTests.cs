using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;
using Xunit;

public class InputTests : EngineTest
{
    private class Listener : InputSystem_Actions.IPlayActions
    {
        public readonly List<string> Calls = new List<string>();
        public void OnNewaction(InputAction.CallbackContext context) => Calls.Add($"{context.action.name} {context.phase}");
    }

    /// <summary>
    /// A press raises Started and Performed, and the release raises Canceled, on each enabled
    /// action bound to the control.
    /// </summary>
    private static void PressAndRelease(InputDevice device, string control)
    {
        device.SetPressed(control, true);
        device.SetPressed(control, false);
    }

    [Fact]
    public void SpaceDrivesNewActionOnlyWhileEnabledAndNotLeftOut()
    {
        var input = new InputSystem_Actions();
        var listener = new Listener();
        var keyboard = new InputDevice("Keyboard");
        input.play.AddCallbacks(listener);
        // The listener is registered twice, yet the first press must log only three calls.
        input.play.AddCallbacks(listener);

        input.Enable();
        PressAndRelease(keyboard, "space");
        Assert.Equal(new[] { "New action Started", "New action Performed", "New action Canceled" }, listener.Calls);

        // Each of these four presses must add nothing: the map is disabled, then the mask's group
        // leaves the keyboard binding out, then devices holds only a gamepad.
        input.play.Disable();
        PressAndRelease(keyboard, "space");
        input.Enable();
        input.bindingMask = new InputBinding { groups = "Gamepad" };
        PressAndRelease(keyboard, "space");
        input.bindingMask = null;
        input.devices = new ReadOnlyArray<InputDevice>(new[] { new InputDevice("Gamepad") });
        PressAndRelease(keyboard, "space");
        Assert.Equal(3, listener.Calls.Count);

        input.Dispose();
        // Object's == counts a destroyed object as null.
        Assert.True(input.asset == null);
    }

    [Fact]
    public void LookupsFindTheActionItsBindingsAndTheSchemes()
    {
        var input = new InputSystem_Actions();
        InputAction action = input.play.Newaction;

        Assert.Same(action, input.FindAction("Play/New action"));
        Assert.Null(input.FindAction("Play/Jump"));
        Assert.Throws<ArgumentException>(() => input.FindAction("Jump", throwIfNotFound: true));
        // The gamepad binding comes second, after the keyboard one, so its index is 1.
        Assert.Equal(1, input.FindBinding(new InputBinding { groups = "Gamepad" }, out InputAction bound));
        Assert.Same(action, bound);
        Assert.Equal(new[] { "<Keyboard>/space", "<Gamepad>/buttonSouth" }, input.bindings.Select(b => b.path));
        Assert.True(input.Contains(action) && input.Single() == action);
        Assert.Equal("Gamepad", input.GamepadScheme.bindingGroup);
        Assert.Equal("XR", input.XRScheme.name);
    }
}
