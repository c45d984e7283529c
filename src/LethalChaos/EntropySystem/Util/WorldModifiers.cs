/*
 * Rolls one moon's player and fog modifiers when constructed and pushes them to clients through
 * the RPC component cached in Plugin.rpcCalls. Hooks registers two level-load hooks. The host
 * applies the current moon host's modifiers after LoadNewLevel and replaces its EventThrottler.
 * Non-host clients apply theirs after FinishGeneratingNewLevelClientRpc.
 */
using System;
using UnityEngine;
using TelvoNor;
using static UnityEngine.Mathf;
namespace LethalChaos.EntropySystem.Util
// WorldModifiers grants high-level control over world state and is not provided to any Artifacts	
{
    public class WorldModifiers
    {
        bool fogEnabled = false;
        public static float fogChance = 0.2f;
        private float chance = 0.1f;
        /// <summary>
        /// The hue is random with full saturation and brightness, and an enabled fog replaces it
        /// with one whose brightness is between 0.5 and 1. meanFreePath is an integer from 10 to
        /// 69, since Next excludes its upper bound.
        /// </summary>
        private Color fogColor = UnityEngine.Random.ColorHSV(0, 1, 1, 1, 1, 1);
        private float meanFreePath = EntropyEngine.rnd.Next(10, 70);
        private float jumpForce = 12;
        private float movementSpeed = 4.6f;
        private float playerReach = 3f;

        public WorldModifiers()
        {
            fogChance = Plugin.fogChance.Value;  // adding this JIC the user changes config at runtime.
            if (EntropyEngine.rnd.NextDouble() < fogChance)
            {
                fogColor = UnityEngine.Random.ColorHSV(0,1,1,1,0.5f,1);
                fogEnabled = true;
            }
            // Rolls chain: chance starts at 0.1 and each success adds 0.4, so after a reach change
            // the jump roll succeeds with 0.5 and, if that also hits, the speed roll with 0.9.
            if (EntropyEngine.rnd.NextDouble() < chance)
            {
                chance += 0.4f;
                if (EntropyEngine.rnd.NextDouble() <= 0.75)
                {
                    // Multiplying two uniform draws skews toward small values, giving reach in [3,
                    // 43); the other quarter of cases shrinks it to [0.8, 2.8).
                    playerReach = (float)(3 + EntropyEngine.rnd.NextDouble() * EntropyEngine.rnd.NextDouble() * 40);
                } 
                else
                {
                    playerReach = (float)(0.8 + 2 * EntropyEngine.rnd.NextDouble());

                }
            }
            if (EntropyEngine.rnd.NextDouble() < chance)
            {
                chance += 0.4f;
                if (EntropyEngine.rnd.NextDouble() <= 0.75)
                {
                    jumpForce = (float)(12 + EntropyEngine.rnd.NextDouble() * EntropyEngine.rnd.NextDouble() * 40);
                }
            }
            if (EntropyEngine.rnd.NextDouble() < chance)
            {
                chance += 0.4f;
                if (EntropyEngine.rnd.NextDouble() <= 0.75)
                {
                    // Three uniform draws multiplied give a speed in [4.6, 24.6) weighted strongly
                    // toward the low end; jump and speed keep their defaults in the remaining
                    // quarter.
                    movementSpeed = (float)(4.6 + EntropyEngine.rnd.NextDouble() * EntropyEngine.rnd.NextDouble() * EntropyEngine.rnd.NextDouble() * 20);
                }
            }


        }

        public static void Hooks()
        {
            
            Debug.Log("Lethal Chaos: Initializing WorldModifier hooks");

            On.RoundManager.LoadNewLevel += delegate (On.RoundManager.orig_LoadNewLevel orig, RoundManager self, int randomSeed, SelectableLevel newLevel)
            {
                orig.Invoke(self, randomSeed, newLevel);
                if (GameNetworkManager.Instance.isHostingGame)
                {
                    Debug.Log("Lethal Chaos: Applying Planet Modifiers as Host.");
                    EntropyEngine.getMoonHost().modifiers.applyModifiers();
                    EntropyEngine.getMoonHost().throttler = new EventThrottler();
                }
            };

            On.RoundManager.FinishGeneratingNewLevelClientRpc += delegate (On.RoundManager.orig_FinishGeneratingNewLevelClientRpc orig, RoundManager self)
            {
                orig.Invoke(self);
                if (!GameNetworkManager.Instance.isHostingGame)
                {
                    Debug.Log("Lethal Chaos: Synchronizing Planet Modifiers as Client.");
                    EntropyEngine.getMoonHost().modifiers.applyModifiers();
                }
            };
        }

        public void applyModifiers()
        {
           Plugin.rpcCalls.applyModifiersClientRpc(
               jumpForce,
               movementSpeed,
               playerReach,
               fogEnabled,
               meanFreePath,
               fogColor
           );
        }

    }
}
