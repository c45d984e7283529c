/*
 * Queues LightningBoltTargeted at each lightning strike position after the game's own strike has
 * run.
 */
using System;
using BepInEx.Logging;
using GameNetcodeStuff;
using UnityEngine;

namespace TelvoNor
{
    public class LightningHook
    {
        public LightningHook() 
        {
            Debug.Log("Lethal Chaos: Hooking Lightning Bolts...");
            On.StormyWeather.LightningStrike += (orig, self, strikePosition, useTargetedObject) => {
                orig(self, strikePosition, useTargetedObject);
                GameObject gameObject = new GameObject();
                // The marker is placed at the strikePosition argument, not at the weather object.
                // queueHook also receives false as its last flag here, where every other hook
                // passes true.
                gameObject.transform.position = strikePosition;
                EntropyEngine.getMoonHost().queueHook("LightningBoltTargeted", gameObject, true, false);
                UnityEngine.Object.Destroy(gameObject);
            };
        }
    }
}
