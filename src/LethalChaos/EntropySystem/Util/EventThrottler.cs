/*
 * Decides whether an event may fire. throttleGate blocks an event when a global object or summon
 * cap is already reached and the event adds to that pool, or when the per-event soft cap rolls
 * against it. Only a passing event adds its weights and bumps its trigger total. All counters are
 * static, so each new EventThrottler, created per level load by WorldModifiers on the host, resets
 * them.
 */
using System;
using UnityEngine;
using TelvoNor;

namespace LethalChaos.EntropySystem.Util
{
    public class EventThrottler
    {
        public static float summons, objects;
        public static int[] triggerTotals;

        // Event ids whose trigger totals the spawners hand back when they spawn nothing.
        public enum EventTriggerTypes { EnemyOutside = 1, HostilesInside = 5 }

        public EventThrottler() {
            triggerTotals = new int[EntropyHost.eventTotal];
            summons = 0;
            objects = 0;
        }

        public bool throttleGate(int eventid, int softcap, float objectWeight, float summonWeight)
        {
            // The cast truncates, so a softcap of 4 with a unique multiplier of 0.6 becomes 2.
            softcap = (int)(softcap * TelvoNor.Event.getUniqueMult(eventid));
            if (objects >= Plugin.maxObjectCount.Value && objectWeight > 0) {
                Debug.Log("Lethal Chaos: Event throttled - id: " + eventid + " objects: " + objects + " max objects: " + Plugin.maxObjectCount.Value);
                return true; 
            }
            if (summons >= Plugin.maxMonsterCount.Value && summonWeight > 0)
            {
                Debug.Log("Lethal Chaos: Event throttled - id: " + eventid + " summons: " + summons + " max summons: " + Plugin.maxMonsterCount.Value);
                return true;
            }

            if (softcapGate(eventid, softcap))
            {
                Debug.Log("Lethal Chaos: Event throttled - (softcap) ");
                return true;
            }
            objects += objectWeight;
            summons += summonWeight;

            return false;
        }

        private bool softcapGate(int eventid, int softcap)
        {

            int times = triggerTotals[eventid];

            if (times > softcap)
            {
                double roll = EntropyEngine.rnd.NextDouble();
                // Past the cap the pass chance is softcap/dice = 1/(times-softcap)^1.15, so being
                // one over the cap always passes, while softcap 3 with times 5 passes with about
                // 3/6.66 = 0.45.
                double dice = Math.Pow(times - softcap, 1.15f) * softcap;

                if (roll > softcap/ dice)
                {
                    Debug.Log("Softcap throttle triggered: randomroll" + roll + " timesTriggered" + times + " divisor: " + dice + " softcap: " + softcap);
                    return true;
                }
            }

            triggerTotals[eventid]++;

            return false;
        }

    }
}
