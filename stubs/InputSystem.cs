// Stand-in for the Unity Input System package (UnityEngine.InputSystem and its Utilities): the
// members InputSystem_Actions calls, assets read from their JSON, and the host's call that presses
// or releases a control of a device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<TValue> : IEnumerable<TValue>
    {
        private readonly TValue[] m_Array;

        public ReadOnlyArray(TValue[] array)
        {
            m_Array = array;
        }

        public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)m_Array).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace UnityEngine.InputSystem
{
    public interface IInputActionCollection2 : IEnumerable<InputAction> { }

    public class InputActionAsset : ScriptableObject, IInputActionCollection2
    {
        private readonly List<InputActionMap> m_Maps = new List<InputActionMap>();
        private InputControlScheme[] m_Schemes;

        /// <summary>Leaves out of every map the bindings that do not match it.</summary>
        public InputBinding? bindingMask { get; set; }

        /// <summary>Where set, only these devices drive the asset's actions.</summary>
        public ReadOnlyArray<InputDevice>? devices { get; set; }

        public ReadOnlyArray<InputControlScheme> controlSchemes => new ReadOnlyArray<InputControlScheme>(m_Schemes);

        public IEnumerable<InputBinding> bindings => this.SelectMany(action => action.m_Bindings);

        /// <summary>Reads the maps, actions, bindings and control schemes of an .inputactions file.</summary>
        public static InputActionAsset FromJson(string json)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            JsonElement root = document.RootElement;
            var asset = new InputActionAsset { name = Text(root, "name") };
            foreach (JsonElement m in root.GetProperty("maps").EnumerateArray())
            {
                var map = new InputActionMap { name = Text(m, "name"), asset = asset };
                foreach (JsonElement a in m.GetProperty("actions").EnumerateArray())
                    map.m_Actions.Add(new InputAction { name = Text(a, "name") });
                foreach (JsonElement b in m.GetProperty("bindings").EnumerateArray())
                {
                    var binding = new InputBinding { path = Text(b, "path"), groups = Text(b, "groups"), action = Text(b, "action") };
                    map.FindAction(binding.action, true).m_Bindings.Add(binding);
                }
                asset.m_Maps.Add(map);
            }
            asset.m_Schemes = root.GetProperty("controlSchemes").EnumerateArray()
                .Select(s => new InputControlScheme { name = Text(s, "name"), bindingGroup = Text(s, "bindingGroup") }).ToArray();
            return asset;
        }

        private static string Text(JsonElement element, string property) => element.GetProperty(property).GetString();

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false) =>
            Found(m_Maps.Find(map => map.name == nameOrId), nameOrId, throwIfNotFound);

        /// <summary>Finds an action by its name, or by "map/name".</summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            int slash = actionNameOrId.IndexOf('/');
            IEnumerable<InputActionMap> maps = slash < 0 ? m_Maps : m_Maps.Where(map => map.name == actionNameOrId.Substring(0, slash));
            InputAction action = maps.Select(map => map.FindAction(actionNameOrId.Substring(slash + 1))).FirstOrDefault(a => a != null);
            return Found(action, actionNameOrId, throwIfNotFound);
        }

        internal static T Found<T>(T found, string name, bool throwIfNotFound) where T : class =>
            found == null && throwIfNotFound ? throw new ArgumentException($"Cannot find '{name}'") : found;

        /// <summary>The index, within its action's bindings, of the first binding that matches the mask, or -1.</summary>
        public int FindBinding(InputBinding mask, out InputAction action)
        {
            foreach (InputAction candidate in this)
            {
                int index = candidate.m_Bindings.FindIndex(mask.Matches);
                if (index >= 0)
                {
                    action = candidate;
                    return index;
                }
            }
            action = null;
            return -1;
        }

        public bool Contains(InputAction action) => Enumerable.Contains(this, action);

        public IEnumerator<InputAction> GetEnumerator() => m_Maps.SelectMany(map => map.m_Actions).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Enable() => m_Maps.ForEach(map => map.Enable());
        public void Disable() => m_Maps.ForEach(map => map.Disable());
    }

    public sealed class InputActionMap
    {
        internal static readonly List<InputActionMap> s_Enabled = new List<InputActionMap>();
        internal readonly List<InputAction> m_Actions = new List<InputAction>();
        internal InputActionAsset asset;

        public string name { get; internal set; }
        public bool enabled => s_Enabled.Contains(this);

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false) =>
            InputActionAsset.Found(m_Actions.Find(action => action.name == actionNameOrId), actionNameOrId, throwIfNotFound);

        public void Enable()
        {
            if (!enabled) s_Enabled.Add(this);
        }

        public void Disable() => s_Enabled.Remove(this);
    }

    public enum InputActionPhase { Started, Performed, Canceled }

    public sealed class InputAction
    {
        internal readonly List<InputBinding> m_Bindings = new List<InputBinding>();

        public string name { get; internal set; }
        public ReadOnlyArray<InputBinding> bindings => new ReadOnlyArray<InputBinding>(m_Bindings.ToArray());

        public event Action<CallbackContext> started, performed, canceled;

        internal void Raise(InputActionPhase phase)
        {
            var context = new CallbackContext { phase = phase, action = this };
            (phase == InputActionPhase.Started ? started : phase == InputActionPhase.Performed ? performed : canceled)?.Invoke(context);
        }

        public struct CallbackContext
        {
            public InputActionPhase phase { get; internal set; }
            public InputAction action { get; internal set; }
        }
    }

    public struct InputBinding
    {
        public string path, groups, action;

        /// <summary>Whether the binding has what this mask sets: its path, its action, and one of its groups.</summary>
        internal bool Matches(InputBinding binding) =>
            (path == null || path == binding.path) && (action == null || action == binding.action) &&
            (groups == null || groups.Split(';').Intersect((binding.groups ?? "").Split(';')).Any());
    }

    public struct InputControlScheme
    {
        public string name, bindingGroup;
    }

    public class InputDevice
    {
        /// <summary>The layout that bindings name, such as "Keyboard" in "&lt;Keyboard&gt;/space".</summary>
        public string layout { get; }

        public InputDevice(string layout)
        {
            this.layout = layout;
        }

        /// <summary>
        /// The host's call: presses or releases a control, such as "space". Each enabled action bound
        /// to it is started and performed on a press and canceled on a release, unless its asset's
        /// bindingMask or devices leave that binding out.
        /// </summary>
        public void SetPressed(string control, bool pressed)
        {
            string path = $"<{layout}>/{control}";
            foreach (InputActionMap map in InputActionMap.s_Enabled.ToArray())
            {
                if (map.asset.devices is ReadOnlyArray<InputDevice> only && !only.Contains(this)) continue;
                foreach (InputAction action in map.m_Actions)
                {
                    if (!action.m_Bindings.Any(b => b.path == path && (map.asset.bindingMask?.Matches(b) ?? true))) continue;
                    if (pressed)
                    {
                        action.Raise(InputActionPhase.Started);
                        action.Raise(InputActionPhase.Performed);
                    }
                    else action.Raise(InputActionPhase.Canceled);
                }
            }
        }
    }
}
