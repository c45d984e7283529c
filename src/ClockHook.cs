/*
 * On each in-game clock advance, after the game's own time update runs, picks one random indoor AI
 * node and one random outdoor AI node. It queues the "ClockIn" and "ClockOut" hooks on the moon
 * host, each given a temporary GameObject placed at that node's position.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class ClockHook {
    public ClockHook() {
        Debug.Log("Lethal Chaos: Hooking  World Modifiers... ");
        try {
            // The try covers only subscribing the handler; its body runs later on each tick,
            // outside this block.
            On.TimeOfDay.MoveGlobalTime += (orig, self) => {
                orig(self);
                RoundManager rm = RoundManager.Instance;
                GameObject insideMarker = new GameObject();
                insideMarker.transform.position = rm.insideAINodes[TelvoNor.EntropyEngine.rnd.Next(0, rm.insideAINodes.Length)].transform.position;
                TelvoNor.EntropyEngine.getMoonHost().queueHook("ClockIn", insideMarker, true, true);
                UnityEngine.Object.Destroy(insideMarker);
                GameObject outsideMarker = new GameObject();
                outsideMarker.transform.position = rm.outsideAINodes[TelvoNor.EntropyEngine.rnd.Next(0, rm.outsideAINodes.Length)].transform.position;
                TelvoNor.EntropyEngine.getMoonHost().queueHook("ClockOut", outsideMarker, true, true);
                UnityEngine.Object.Destroy(outsideMarker);
            };
        } catch(Exception e) {
            Debug.LogError(e);
        }
    }
}
