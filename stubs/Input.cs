// Stand-in for Unity's Input System and its legacy Input class: a mouse and a keyboard that the
// host presses and releases, and actions bound by path with tap and hold interactions, processed
// at the start of each frame before Update.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Interactions;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Space,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>The legacy Input class, reading the same keyboard and mouse.</summary>
    public static class Input
    {
        private static ButtonControl Control(KeyCode key) => Keyboard.current[key.ToString().ToLowerInvariant()];

        public static bool GetKey(KeyCode key) => Control(key).isPressed;
        public static bool GetKeyDown(KeyCode key) => Control(key).wasPressedThisFrame;
        public static bool anyKeyDown => Keyboard.current.AnyPressedThisFrame() || Mouse.current.AnyPressedThisFrame();
    }
}

namespace UnityEngine.InputSystem
{
    public class ButtonControl
    {
        private int _downFrame = -1;

        public bool isPressed { get; private set; }
        public bool wasPressedThisFrame => _downFrame == Time.frameCount;

        /// <summary>The host's hand: a press between frames is seen by the next frame.</summary>
        public void Press()
        {
            if (!isPressed) _downFrame = Time.frameCount + 1;
            isPressed = true;
        }

        public void Release() => isPressed = false;
    }

    public class Vector2Control
    {
        private Vector2 _value;

        public Vector2 ReadValue() => _value;
        public void Set(Vector2 value) => _value = value;
    }

    public class InputDevice
    {
        private readonly Dictionary<string, ButtonControl> _controls = new Dictionary<string, ButtonControl>();

        public ButtonControl this[string control] =>
            _controls.TryGetValue(control, out ButtonControl button) ? button : _controls[control] = new ButtonControl();

        internal bool AnyPressedThisFrame()
        {
            foreach (ButtonControl button in _controls.Values)
                if (button.wasPressedThisFrame) return true;
            return false;
        }
    }

    public class Mouse : InputDevice
    {
        public static Mouse current { get; internal set; } = new Mouse();

        public Vector2Control position { get; } = new Vector2Control();
        public ButtonControl leftButton => this["leftButton"];
        public ButtonControl rightButton => this["rightButton"];
        public ButtonControl middleButton => this["middleButton"];
    }

    public class Keyboard : InputDevice
    {
        public static Keyboard current { get; internal set; } = new Keyboard();
    }

    public interface IInputInteraction { }

    public class InputActionMap
    {
        private readonly List<InputAction> _actions = new List<InputAction>();

        public InputActionMap(string name) { }

        public InputAction AddAction(string name, string binding = null, string interactions = null)
        {
            var action = new InputAction(name, binding, interactions);
            _actions.Add(action);
            return action;
        }

        public void Enable() => _actions.ForEach(a => a.Enable());
        public void Disable() => _actions.ForEach(a => a.Disable());
    }

    /// <summary>
    /// Tap: performed on a release within its duration, canceled once held longer. Hold: performed
    /// once held for its duration, canceled on release. No interaction: performed on press,
    /// canceled on release.
    /// </summary>
    public class InputAction
    {
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();

        public struct CallbackContext
        {
            public IInputInteraction interaction { get; internal set; }
        }

        private readonly string _binding;
        private readonly IInputInteraction _interaction;
        private bool _wasPressed, _done;
        private float _pressTime;

        public InputAction(string name = null, string binding = null, string interactions = null)
        {
            _binding = binding;
            _interaction = interactions switch
            {
                "tap" => new TapInteraction(),
                "hold" => new HoldInteraction(),
                _ => null
            };
        }

        public bool enabled { get; private set; }

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            _wasPressed = false;
            enabledActions.Add(this);
        }

        public void Disable()
        {
            enabled = false;
            enabledActions.Remove(this);
        }

        private ButtonControl Control()
        {
            string[] parts = _binding.Split('/');
            return parts[0] == "<Mouse>" ? Mouse.current[parts[1]] : Keyboard.current[parts[1]];
        }

        internal void Process()
        {
            bool pressed = Control().isPressed;
            float held = Time.time - _pressTime;

            if (pressed && !_wasPressed)
            {
                _pressTime = Time.time;
                _done = false;
                if (_interaction == null) Fire(performed);
            }
            else if (!pressed && _wasPressed)
            {
                if (_interaction is TapInteraction tap) { if (!_done) Fire(held <= tap.duration ? performed : canceled); }
                else Fire(canceled);
            }
            else if (pressed && !_done)
            {
                if (_interaction is TapInteraction tapping && held > tapping.duration) { _done = true; Fire(canceled); }
                if (_interaction is HoldInteraction hold && held >= hold.duration) { _done = true; Fire(performed); }
            }
            _wasPressed = pressed;
        }

        private void Fire(Action<CallbackContext> callbacks)
        {
            if (callbacks == null) return;
            foreach (Action<CallbackContext> callback in callbacks.GetInvocationList())
                StandIn.Guard(() => callback(new CallbackContext { interaction = _interaction }));
        }
    }
}

namespace UnityEngine.InputSystem.Interactions
{
    public class TapInteraction : IInputInteraction
    {
        public float duration = 0.2f;
    }

    public class HoldInteraction : IInputInteraction
    {
        public float duration = 0.4f;
    }
}
