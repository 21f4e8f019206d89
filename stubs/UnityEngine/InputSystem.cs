// Stand-in for Unity's Input System package (not the real package): actions with bindings and
// overrides, readable control paths, and an interactive rebind that waits for the host to give it
// a control path. PlayerInput only marks the object that receives the On<Action> messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem.Utilities
{
    /// <summary>
    /// Only indexing is offered here, while the Input System's ReadOnlyArray also has Count and can
    /// be enumerated.
    /// </summary>
    public struct ReadOnlyArray<TValue>
    {
        readonly IList<TValue> items;

        public ReadOnlyArray(IList<TValue> items) => this.items = items;

        public TValue this[int index] => items[index];
    }
}

namespace UnityEngine.InputSystem
{
    public struct InputBinding
    {
        public string path;
        public string overridePath;

        public string effectivePath => string.IsNullOrEmpty(overridePath) ? path : overridePath;
    }

    public class InputControl
    {
        public InputControl(string path) => this.path = path;

        public string path { get; }
    }

    public class InputAction
    {
        internal readonly InputBinding[] bindingList;

        public InputAction(string name, params string[] bindings)
        {
            this.name = name;
            bindingList = bindings.Select(b => new InputBinding { path = b }).ToArray();
        }

        public string name { get; }

        public ReadOnlyArray<InputBinding> bindings => new ReadOnlyArray<InputBinding>(bindingList);

        /// <summary>
        /// Each binding here gives one control whose path is the binding's effective path, such as
        /// &lt;Keyboard&gt;/w, with no device needed. In the Input System, controls are resolved
        /// from connected devices and their paths read like /Keyboard/w.
        /// </summary>
        public ReadOnlyArray<InputControl> controls =>
            new ReadOnlyArray<InputControl>(bindingList.Select(b => new InputControl(b.effectivePath)).ToList());
    }

    public class InputActionReference : Object
    {
        public InputAction action { get; private set; }

        public static InputActionReference Create(InputAction action) => new InputActionReference { action = action, name = action.name };
    }

    public class InputValue
    {
        readonly object value;

        public InputValue(object value) => this.value = value;

        public TValue Get<TValue>() => value == null ? default : (TValue)Convert.ChangeType(value, typeof(TValue));
    }

    public class PlayerInput : MonoBehaviour { }

    public static class InputActionRebindingExtensions
    {
        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path) =>
            action.bindingList[bindingIndex].overridePath = path;

        public static int GetBindingIndexForControl(this InputAction action, InputControl control) =>
            Array.FindIndex(action.bindingList, b => b.effectivePath == control.path);

        public static RebindingOperation PerformInteractiveRebinding(this InputAction action, int bindingIndex = -1) =>
            new RebindingOperation(action, bindingIndex < 0 ? 0 : bindingIndex);

        /// <summary>
        /// Once started it waits until the host gives it a control path; the cancel path cancels.
        /// </summary>
        public class RebindingOperation : IDisposable
        {
            public static RebindingOperation pending { get; private set; }

            readonly InputAction action;
            readonly int bindingIndex;
            string cancelPath;
            Action<RebindingOperation> onComplete;
            Action<RebindingOperation> onCancel;

            internal RebindingOperation(InputAction action, int bindingIndex)
            {
                this.action = action;
                this.bindingIndex = bindingIndex;
            }

            /// <summary>
            /// The host gives one control, so there is no better match to wait for.
            /// </summary>
            public RebindingOperation OnMatchWaitForAnother(float seconds) => this;

            public RebindingOperation WithCancelingThrough(string path)
            {
                cancelPath = path;
                return this;
            }

            public RebindingOperation OnComplete(Action<RebindingOperation> callback)
            {
                onComplete = callback;
                return this;
            }

            public RebindingOperation OnCancel(Action<RebindingOperation> callback)
            {
                onCancel = callback;
                return this;
            }

            public RebindingOperation Start()
            {
                pending = this;
                return this;
            }

            /// <summary>
            /// The control the player pressed: binds it, or cancels when it is the cancel path.
            /// </summary>
            public void receive(string path)
            {
                if (path == cancelPath)
                {
                    onCancel?.Invoke(this);
                    return;
                }
                action.ApplyBindingOverride(bindingIndex, path);
                onComplete?.Invoke(this);
            }

            public void Dispose()
            {
                if (pending == this) pending = null;
            }
        }
    }

    public static class InputControlPath
    {
        public enum HumanReadableStringOptions
        {
            None,
            OmitDevice
        }

        /// <summary>
        /// "&lt;Keyboard&gt;/w" reads "W", "&lt;Mouse&gt;/leftButton" reads "Left Button [Mouse]", or
        /// without the device when it is omitted.
        /// </summary>
        public static string ToHumanReadableString(string path, HumanReadableStringOptions options = HumanReadableStringOptions.None, InputControl control = null)
        {
            if (string.IsNullOrEmpty(path)) return "";
            string device = "";
            string controlName = path;
            int slash = path.IndexOf('/');
            if (path.StartsWith("<") && slash > 0)
            {
                device = path.Substring(1, path.IndexOf('>') - 1);
                controlName = path.Substring(slash + 1);
            }
            string readable = controlName.Length == 1 ? controlName.ToUpperInvariant() : words(controlName);
            return options == HumanReadableStringOptions.OmitDevice || device == "" ? readable : readable + " [" + device + "]";
        }

        static string words(string name)
        {
            var result = new System.Text.StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (i == 0) result.Append(char.ToUpperInvariant(c));
                else if (char.IsUpper(c) || (char.IsDigit(c) && !char.IsDigit(name[i - 1]))) result.Append(' ').Append(c);
                else result.Append(c);
            }
            return result.ToString();
        }
    }
}
