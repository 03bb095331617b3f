// A stand-in for the Unity engine's Input System, which these machines lack. Only the engine's
// part raises an action's phases (Engine.Raise).
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Three phases only, unlike Unity's InputActionPhase, which also has Disabled and Waiting.
    /// </summary>
    public enum InputActionPhase
    {
        Started,
        Performed,
        Canceled
    }

    public class InputAction
    {
        public string name { get; }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        /// <summary>
        /// Takes only a name; Unity's constructor also accepts a type and a binding.
        /// </summary>
        public InputAction(string name)
        {
            this.name = name;
        }

        public void Enable()
        {
            if (!InputSystem.enabled.Contains(this))
            {
                InputSystem.enabled.Add(this);
            }
        }

        public void Disable()
        {
            InputSystem.enabled.Remove(this);
        }

        internal void Raise(InputActionPhase phase, object value)
        {
            CallbackContext context = new CallbackContext(phase, value);
            switch (phase)
            {
                case InputActionPhase.Started:
                    started?.Invoke(context);
                    break;
                case InputActionPhase.Performed:
                    performed?.Invoke(context);
                    break;
                case InputActionPhase.Canceled:
                    canceled?.Invoke(context);
                    break;
            }
        }

        public struct CallbackContext
        {
            readonly object value;

            public InputActionPhase phase { get; }

            internal CallbackContext(InputActionPhase phase, object value)
            {
                this.phase = phase;
                this.value = value;
            }

            // The raised value, or the type's default when none was given.
            public T ReadValue<T>() where T : struct
            {
                return value == null ? default : (T)value;
            }
        }
    }

    public static class InputSystem
    {
        internal static readonly List<InputAction> enabled = new List<InputAction>();

        public static List<InputAction> ListEnabledActions()
        {
            return new List<InputAction>(enabled);
        }
    }
}
