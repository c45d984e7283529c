/*
 * Hooks player actions (damage, jumping, crouching, teleporting, switching slots, footsteps, going
 * underwater) and door unlocking. After each original runs, it queues a named event at that
 * object's position. Footsteps are filtered through the static sprintToggle map, so Sprint is
 * queued only when a player's sprint state changes. Loading a new level on the host clears that
 * map.
 */
using System;
using System.Collections.Generic;
using BepInEx.Logging;
using GameNetcodeStuff;
using UnityEngine;

namespace TelvoNor
{
    public class PlayerHooks
    {
        /// <summary>
        /// Holds the last sprint state seen for each player at a footstep. It is static, so all
        /// PlayerHooks instances share it, and it survives level loads on non-hosts because only
        /// the host replaces it.
        /// </summary>
        public static Dictionary<PlayerControllerB, bool> sprintToggle = new Dictionary<PlayerControllerB, bool>();
        public PlayerHooks()
        {
            Debug.Log("Lethal Chaos: Hooking Player Actions...");
            On.GameNetcodeStuff.PlayerControllerB.DamagePlayerServerRpc += (orig, self, damageNumber, newHealthAmount) => {
                orig(self, damageNumber, newHealthAmount);
                GameObject gameObject = new GameObject();
                gameObject.transform.position = self.transform.position;
                EntropyEngine.getMoonHost().queueHook("PlayerHurt", gameObject, true, true);
                UnityEngine.Object.Destroy(gameObject);
            };
            On.GameNetcodeStuff.PlayerControllerB.PlayerJumpedServerRpc += (orig, self) => {
                orig(self);
                GameObject gameObject = new GameObject();
                gameObject.transform.position = self.transform.position;
                // The jump RPC is reported under the name PlayerLand.
                EntropyEngine.getMoonHost().queueHook("PlayerLand", gameObject, true, true);
                UnityEngine.Object.Destroy(gameObject);
            };
            On.GameNetcodeStuff.PlayerControllerB.Crouch += (orig, self, crouch) => {
                // This is queued on every Crouch call whatever the crouch argument is, so
                // crouching and standing up both produce PlayerCrouch.
                orig(self, crouch);
                GameObject gameObject = new GameObject();
                gameObject.transform.position = self.transform.position;
                EntropyEngine.getMoonHost().queueHook("PlayerCrouch", gameObject, true, true);
                UnityEngine.Object.Destroy(gameObject);
            };
            On.GameNetcodeStuff.PlayerControllerB.TeleportPlayer += (orig, self, pos, withRotation, rot, allowInteractTrigger, enableController) => {
                orig(self, pos, withRotation, rot, allowInteractTrigger, enableController);
                GameObject gameObject = new GameObject();
                // The position is read after orig, so it is where the player stands once the
                // teleport has run.
                gameObject.transform.position = self.transform.position;
                EntropyEngine.getMoonHost().queueHook("Teleport", gameObject, true, true);
                UnityEngine.Object.Destroy(gameObject);
            };
            On.GameNetcodeStuff.PlayerControllerB.SwitchItemSlotsServerRpc += (orig, self, forward) => {
                orig(self, forward);
                GameObject gameObject = new GameObject();
                gameObject.transform.position = self.transform.position;
                EntropyEngine.getMoonHost().queueHook("SwitchItem", gameObject, true, true);
                UnityEngine.Object.Destroy(gameObject);
            };
            On.GameNetcodeStuff.PlayerControllerB.PlayFootstepSound += (orig, self) => {
                orig(self);
                GameObject gameObject = new GameObject();
                gameObject.transform.position = self.transform.position;
                // A player seen for the first time is recorded as not sprinting, so a first
                // footstep taken while sprinting counts as a change.
                if(!sprintToggle.ContainsKey(self))
                {
                    sprintToggle.Add(self, false);
                }
                // For example, footsteps with isSprinting true, true, false queue Sprint on the
                // first step (false to true) and the third (true to false) only, storing the new
                // state each time. Sprint therefore marks both starting and stopping.
                if(self.isSprinting != sprintToggle[self])
                {
                    EntropyEngine.getMoonHost().queueHook("Sprint", gameObject, true, true);
                    sprintToggle[self] = self.isSprinting;
                }
                // A marker is created for every footstep but handed to queueHook only on a change.
                // It is destroyed either way.
                UnityEngine.Object.Destroy(gameObject);
            };
            On.RoundManager.LoadNewLevel += (orig, self, randomSeed, newLevel) => {
                orig(self, randomSeed, newLevel);
                // Only the host replaces the map, which drops entries for players from the
                // previous level. GameNetworkManager.Instance must be non-null whenever a level
                // loads.
                if(GameNetworkManager.Instance.isHostingGame)
                {
                    sprintToggle = new Dictionary<PlayerControllerB, bool>();
                }
            };
            On.DoorLock.UnlockDoor += (orig, self) => {
                orig(self);
                GameObject gameObject = new GameObject();
                gameObject.transform.position = self.transform.position;
                EntropyEngine.getMoonHost().queueHook("UnlockDoor", gameObject, true, true);
                UnityEngine.Object.Destroy(gameObject);
            };
            On.GameNetcodeStuff.PlayerControllerB.SetFaceUnderwaterServerRpc += (orig, self) => {
                orig(self);
                GameObject gameObject = new GameObject();
                gameObject.transform.position = self.transform.position;
                EntropyEngine.getMoonHost().queueHook("PlayerUnderWater", gameObject, true, true);
                UnityEngine.Object.Destroy(gameObject);
            };
        }
    }
}
