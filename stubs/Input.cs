// Stand-in for the engine's keyboard (legacy Input and the Input System) and for the
// input-actions library behind InputMap (LcInputActions binds each [InputAction] property to its
// keyboard key). There is no device: a host holds and releases keys by name with Keyboard.Hold.
using System;
using System.Collections.Generic;
using System.Reflection;
using LethalCompanyInputUtils.BindingPathEnums;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public enum KeyCode { W, S, UpArrow, DownArrow, I, K, R, T }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Keyboard.IsHeld(key.ToString());
    }
}

namespace UnityEngine.InputSystem
{
    public static class Keyboard
    {
        static readonly HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public static void Hold(string key) => held.Add(key);
        public static void Release(string key) => held.Remove(key);
        public static void ReleaseAll() => held.Clear();
        internal static bool IsHeld(string key) => held.Contains(key);
    }

    public class InputAction
    {
        public string name { get; }
        readonly string key;
        public InputAction(string name, string key) { this.name = name; this.key = key; }
        public bool IsPressed() => Keyboard.IsHeld(key);
    }
}

namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : Behaviour { }
}

namespace LethalCompanyInputUtils.BindingPathEnums
{
    public enum KeyboardControl { I, K, R, T }
    public enum GamepadControl { Dpad_Up, Dpad_Down }
}

namespace LethalCompanyInputUtils.Api
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class InputActionAttribute : Attribute
    {
        public KeyboardControl KeyboardControl { get; }
        public GamepadControl GamepadControl { get; set; }
        public string Name { get; set; }
        public InputActionAttribute(KeyboardControl keyboardControl) { KeyboardControl = keyboardControl; }
    }

    public abstract class LcInputActions
    {
        protected LcInputActions()
        {
            foreach (var p in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                if (p.GetCustomAttribute<InputActionAttribute>() is InputActionAttribute a)
                    p.SetValue(this, new InputAction(a.Name ?? p.Name, a.KeyboardControl.ToString()));
        }
    }
}
