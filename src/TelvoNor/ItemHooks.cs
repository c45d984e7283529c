/*
 * Hooks server-side item grabbing and battery charging. After each original runs, it queues
 * GrabItem or ChargeBatteries at the item's position, using the same create, queue and destroy
 * marker pattern as the other hook classes.
 */
using System;
using BepInEx.Logging;
using GameNetcodeStuff;
using UnityEngine;

namespace TelvoNor
{
    public class ItemHooks
    {  
        public ItemHooks()
        {
            Debug.Log("Lethal Chaos: Hooking Items...");
            // These subscriptions have no try block, so an exception while attaching leaves the
            // constructor and any hook after it is not attached.
            On.GrabbableObject.GrabServerRpc += (orig, self) => {
                orig(self);
                GameObject gameObject = new GameObject();
                gameObject.transform.position = self.transform.position;
                EntropyEngine.getMoonHost().queueHook("GrabItem", gameObject, true, true);
                UnityEngine.Object.Destroy(gameObject);
            };
            On.GrabbableObject.ChargeBatteries += (orig, self) => {
                orig(self);
                GameObject gameObject = new GameObject();
                gameObject.transform.position = self.transform.position;
                EntropyEngine.getMoonHost().queueHook("ChargeBatteries", gameObject, true, true);
                UnityEngine.Object.Destroy(gameObject);
            };
        }
    }
}
