/*
 * Declares the minigame's rebindable controls: the library binds each attribute's keyboard key and
 * gamepad control to the InputAction property below it. Each direction has a main and an alternate
 * action, and the middle paddle checks the two with OR.
 */
using LethalCompanyInputUtils.Api;
using LethalCompanyInputUtils.BindingPathEnums;
using UnityEngine.InputSystem;

namespace LethalChaos
{
    public class InputMap : LcInputActions
    {
        [InputAction(KeyboardControl.I, GamepadControl = GamepadControl.Dpad_Up, Name = "PongGameUp")]
        public InputAction pongUp { get; set; }
        [InputAction(KeyboardControl.R, GamepadControl = GamepadControl.Dpad_Up, Name = "PongGameUpAlt")]
        public InputAction pongUpAlt { get; set; }
        [InputAction(KeyboardControl.K, GamepadControl = GamepadControl.Dpad_Down, Name = "PongGameDown")]
        public InputAction pongDown { get; set; }
        [InputAction(KeyboardControl.T, GamepadControl = GamepadControl.Dpad_Down, Name = "PongGameDownAlt")]
        public InputAction pongDownAlt { get; set; }
    }
}
