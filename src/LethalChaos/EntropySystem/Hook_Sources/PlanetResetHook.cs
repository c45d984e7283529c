/*
 * Keeps the entropy engine and the networked chaos host object in step with the game's round
 * lifecycle. The constructor hooks level generation, RoundManager.Start and new profit quotas.
 * Each hook runs the game's original method first and then calls linkEngineToScene. That method
 * launches the engine if no moons are loaded yet. On the host only, it also rebuilds the networked
 * host object and refreshes Plugin.rpcCalls, which WorldModifiers uses to send modifiers.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Unity.Netcode;
using LethalChaos.EntropySystem.Util;
using LethalChaos.EntropySystem.Networking;

namespace LethalChaos.EntropySystem.Hook_Sources
{
    class PlanetResetHook
    {
        /// <summary>
        /// Clients return after the engine check, so only the host destroys, instantiates and
        /// spawns the networked object.
        /// </summary>
        public void linkEngineToScene()
        {
            if (TelvoNor.EntropyEngine.moons.Length == 0)
            {
                TelvoNor.EntropyEngine.LaunchEngine();
            }

            if (!RoundManager.Instance.IsHost)
            {
                return;
            }
            else
            {
                try
                {
                    if (Plugin.ChaosHost)
                    {
                        Debug.Log("LethalChaos: Destroying Chaos Host (Networking)");
                        // Destroying the previous instance first leaves a single chaos host alive
                        // across repeated hooks.
                        GameObject.Destroy(Plugin.ChaosHost);
                    }

                    Plugin.ChaosHost = GameObject.Instantiate(Plugin.ChaosHostRef);
                    Plugin.ChaosHost.GetComponent<NetworkObject>().Spawn();
                    // Cached after Spawn so later RPC calls go through the newly spawned object.
                    Plugin.rpcCalls = Plugin.ChaosHost.GetComponent<LethalNet>();
                    Debug.Log("LethalChaos: Created Chaos Host (Networking)");
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }

        public PlanetResetHook()
        {
            On.RoundManager.FinishGeneratingLevel += delegate (On.RoundManager.orig_FinishGeneratingLevel orig,
               RoundManager self)
            {
                orig.Invoke(self);

                WorldModifiers.fogChance = Plugin.fogChance.Value;
                TelvoNor.EntropyEngine.LaunchEngine();

                TelvoNor.entropyBlaster.meteorsToday = false;

                linkEngineToScene();
            };

            On.RoundManager.Start += delegate (On.RoundManager.orig_Start orig,
                RoundManager self)
            {
                orig.Invoke(self);
                linkEngineToScene();
            };

            On.TimeOfDay.SetNewProfitQuota += delegate (On.TimeOfDay.orig_SetNewProfitQuota orig,
               TimeOfDay self)
            {
                orig.Invoke(self);
                try
                {
                    Debug.Log("LethalChaos: Resetting Entropy Engine");
                    linkEngineToScene();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            };
        }
    }

}
