using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;

// A wrapper class for interfacing with the InputActionMap named `Play` and all its actions,
// along with interfaces for each action type that it supports (to be used when implementing
// callbacks on just subsets of an action map).
public partial class @InputSystem_Actions : IInputActionCollection2, IDisposable
{
    /// Provides access to the underlying asset instance.
    public InputActionAsset asset { get; }

    public @InputSystem_Actions()
    {
        asset = InputActionAsset.FromJson(@"{
    ""name"": ""InputSystem_Actions"",
    ""maps"": [
        {
            ""name"": ""Play"",
            ""actions"": [
                { ""name"": ""New action"", ""type"": ""Button"" }
            ],
            ""bindings"": [
                { ""path"": ""<Keyboard>/space"", ""groups"": ""Keyboard&Mouse"", ""action"": ""New action"" },
                { ""path"": ""<Gamepad>/buttonSouth"", ""groups"": ""Gamepad"", ""action"": ""New action"" }
            ]
        }
    ],
    ""controlSchemes"": [
        { ""name"": ""Keyboard&Mouse"", ""bindingGroup"": ""Keyboard&Mouse"" },
        { ""name"": ""Gamepad"", ""bindingGroup"": ""Gamepad"" },
        { ""name"": ""Touch"", ""bindingGroup"": ""Touch"" },
        { ""name"": ""Joystick"", ""bindingGroup"": ""Joystick"" },
        { ""name"": ""XR"", ""bindingGroup"": ""XR"" }
    ]
}");
        // Play
        m_Play = asset.FindActionMap("Play", throwIfNotFound: true);
        m_Play_Newaction = m_Play.FindAction("New action", throwIfNotFound: true);
    }

    /// Frees resources allocated by this wrapper instance.
    public void Dispose()
    {
        // Destroys the wrapped asset, so this wrapper and every map or action taken from it must
        // not be used after disposal.
        UnityEngine.Object.Destroy(asset);
    }

    /// Bindings to restrict which action bindings are managed.
    /// <remarks>
    /// E.g. you can use this to temporarily limit activation of any bindings that have a <see cref="InputBinding.groups"/> setting that does
    /// not match.
    /// </remarks>
    public InputBinding? bindingMask
    {
        // Reads and writes go straight to the asset, so a mask set here applies to every map in
        // it, not just Play.
        get => asset.bindingMask;
        set => asset.bindingMask = value;
    }

    /// Optional array of devices that input bindings are restricted to.
    public ReadOnlyArray<InputDevice>? devices
    {
        // Null lifts the device restriction; the value is stored on the asset and shared by all
        // its maps.
        get => asset.devices;
        set => asset.devices = value;
    }

    /// List of control schemes defined in `Assets/InputSystem_Actions.inputactions`.
    public ReadOnlyArray<InputControlScheme> controlSchemes => asset.controlSchemes;

    /// Checks whether the given action belongs to the wrapped asset.
    public bool Contains(InputAction action)
    {
        return asset.Contains(action);
    }

    /// <summary>
    /// Enumerates the actions of the whole asset, not only those of the Play map.
    /// </summary>
    public IEnumerator<InputAction> GetEnumerator()
    {
        return asset.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// Enables every action in the action map.
    public void Enable()
    {
        asset.Enable();
    }

    /// Disables every action in the action map.
    public void Disable()
    {
        asset.Disable();
    }

    /// Gets all bindings associated with actions in the wrapped action map.
    public IEnumerable<InputBinding> bindings => asset.bindings;

    /// Finds an existing action by ID or name, or may throw an exception for non-existent
    /// actions based on <c>throwIfNotFound</c>.
    public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false) => asset.FindAction(actionNameOrId, throwIfNotFound);

    /// <summary>
    /// Scans for first binding that matches given mask on any action in the set.
    /// </summary>
    /// <param name="bindingMask">Mask to match binding to.</param>
    /// <param name="action">Receives action of the binding.</param>
    /// <returns>Index of found binding in <see cref="InputAction.bindings"/> or -1 if no match was found.</returns>
    public int FindBinding(InputBinding bindingMask, out InputAction action)
    {
        return asset.FindBinding(bindingMask, out action);
    }

    // Play
    private readonly InputActionMap m_Play;
    private List<IPlayActions> m_PlayActionsCallbackInterfaces = new List<IPlayActions>();
    private readonly InputAction m_Play_Newaction;

    /// Provides a new <see cref="PlayActions"/> wrapper for the "Play" action map.
    public PlayActions @play => new PlayActions(this);

    // Play
    public struct PlayActions
    {
        /// <summary>
        /// A struct holding only the wrapper reference, so copies made by the play property all act
        /// on the same map and callback list.
        /// </summary>
        private InputSystem_Actions m_Wrapper;

        /// Construct a new instance of the input action map wrapper class.
        public PlayActions(InputSystem_Actions wrapper)
        {
            m_Wrapper = wrapper;
        }

        /// <summary>
        /// Reads the action field from the wrapper each time, so it reflects whatever the wrapper
        /// holds at call time.
        /// </summary>
        public InputAction @Newaction => m_Wrapper.m_Play_Newaction;

        /// Provides access to the underlying input action map instance.
        public InputActionMap Get()
        {
            return m_Wrapper.m_Play;
        }

        /// Enables all actions in this action map.
        public void Enable()
        {
            Get().Enable();
        }

        /// Disables all actions in this action map.
        public void Disable()
        {
            Get().Disable();
        }

        /// Whether this action map is currently enabled and unaffected by any calls to <see cref="InputActionMap.Enable()"/>
        /// or <see cref="InputActionMap.Disable()"/> on the map itself or on <see cref="InputActionAsset.Disable()"/>.
        public bool enabled => Get().enabled;

        /// Implicitly converts to <see cref="InputActionMap"/>.
        public static implicit operator InputActionMap(PlayActions set)
        {
            return set.Get();
        }
        /// <summary>
        /// Null and already registered instances are ignored, so a listener is never subscribed
        /// twice and never gets duplicate callbacks.
        /// </summary>
        public void AddCallbacks(IPlayActions instance)
        {
            if (instance == null || m_Wrapper.m_PlayActionsCallbackInterfaces.Contains(instance)) return;
            m_Wrapper.m_PlayActionsCallbackInterfaces.Add(instance);
            // One method receives started, performed and canceled alike; implementers tell them
            // apart through the context phase.
            @Newaction.started += instance.OnNewaction;
            @Newaction.performed += instance.OnNewaction;
            @Newaction.canceled += instance.OnNewaction;
        }

        /// <summary>
        /// Only detaches the events and leaves the list untouched; callers must keep the list in
        /// step themselves.
        /// </summary>
        private void UnregisterCallbacks(IPlayActions instance)
        {
            @Newaction.started -= instance.OnNewaction;
            @Newaction.performed -= instance.OnNewaction;
            @Newaction.canceled -= instance.OnNewaction;
        }

        public void RemoveCallbacks(IPlayActions instance)
        {
            // Events are detached only when the instance was actually in the list, so removing an
            // unknown listener does nothing.
            if (m_Wrapper.m_PlayActionsCallbackInterfaces.Remove(instance))
                UnregisterCallbacks(instance);
        }

        public void SetCallbacks(IPlayActions instance)
        {
            // Every listener is detached before the list is cleared, so none stays subscribed
            // after being dropped from the list.
            foreach (var item in m_Wrapper.m_PlayActionsCallbackInterfaces)
                UnregisterCallbacks(item);
            m_Wrapper.m_PlayActionsCallbackInterfaces.Clear();
            // Passing null leaves the map with no listeners, since AddCallbacks ignores null.
            AddCallbacks(instance);
        }
    }

    /// Interface to implement callback methods for all input action callbacks associated
    /// with the <see cref="PlayActions"/> map, registered via <see cref="PlayActions.SetCallbacks"/>.
    public interface IPlayActions
    {
        void OnNewaction(InputAction.CallbackContext context);
    }

    /// Provides access to the keyboard and mouse control scheme.
    public InputControlScheme KeyboardMouseScheme
    {
        get
        {
            // Control schemes are built lazily on first access to any scheme property.
            if (!m_SchemeInitialized)
                ReinitializeControlSchemes();
            return m_KeyboardMouseScheme;
        }
    }

    /// Provides access to the gamepad control scheme.
    public InputControlScheme GamepadScheme
    {
        get
        {
            if (!m_SchemeInitialized)
                ReinitializeControlSchemes();
            return m_GamepadScheme;
        }
    }

    /// Provides access to the touch control scheme.
    public InputControlScheme TouchScheme
    {
        get
        {
            if (!m_SchemeInitialized)
                ReinitializeControlSchemes();
            return m_TouchScheme;
        }
    }

    /// Provides access to the joystick control scheme.
    public InputControlScheme JoystickScheme
    {
        get
        {
            if (!m_SchemeInitialized)
                ReinitializeControlSchemes();
            return m_JoystickScheme;
        }
    }

    /// Provides access to the XR control scheme.
    public InputControlScheme XRScheme
    {
        get
        {
            if (!m_SchemeInitialized)
                ReinitializeControlSchemes();
            return m_XRScheme;
        }
    }

    private bool m_SchemeInitialized;
    private InputControlScheme m_KeyboardMouseScheme;
    private InputControlScheme m_GamepadScheme;
    private InputControlScheme m_TouchScheme;
    private InputControlScheme m_JoystickScheme;
    private InputControlScheme m_XRScheme;

    /// Finds each control scheme of the asset by its name.
    private void ReinitializeControlSchemes()
    {
        foreach (var scheme in asset.controlSchemes)
        {
            switch (scheme.name)
            {
                case "Keyboard&Mouse": m_KeyboardMouseScheme = scheme; break;
                case "Gamepad": m_GamepadScheme = scheme; break;
                case "Touch": m_TouchScheme = scheme; break;
                case "Joystick": m_JoystickScheme = scheme; break;
                case "XR": m_XRScheme = scheme; break;
            }
        }
        m_SchemeInitialized = true;
    }
}
