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
                RoundManager r = RoundManager.Instance;
                GameObject h = new GameObject();
                h.transform.position = r.insideAINodes[TelvoNor.EntropyEngine.rnd.Next(0, r.insideAINodes.Length)].transform.position;
                TelvoNor.EntropyEngine.getMoonHost().queueHook("ClockIn", h, true, true);
                UnityEngine.Object.Destroy(h);
                GameObject i = new GameObject();
                i.transform.position = r.outsideAINodes[TelvoNor.EntropyEngine.rnd.Next(0, r.outsideAINodes.Length)].transform.position;
                TelvoNor.EntropyEngine.getMoonHost().queueHook("ClockOut", i, true, true);
                UnityEngine.Object.Destroy(i);
            };
        } catch(Exception e) {
            Debug.LogError(e);
        }
    }
}
