/*
 * Only logs a message when constructed. It attaches no hooks, and its static sprintToggle map is
 * separate from the one in PlayerHooks.
 */
using System.Collections.Generic;
using BepInEx.Logging;
using GameNetcodeStuff;

namespace TelvoNor
{
    public class PlayerHooksLocalized
    {
        public static Dictionary<PlayerControllerB, bool> sprintToggle = new Dictionary<PlayerControllerB, bool>();
        public PlayerHooksLocalized()
        {
            UnityEngine.Debug.Log("Lethal Chaos: Hooking Player Actions (Localized)...");
        }
    }
}
