/*
 * Lets any client ask the server to spawn an enemy by name, either at a given point or at a random
 * outside AI node. The server RPC first checks that a level is loaded, then resolves the position
 * and the prefab. It then instantiates and network-spawns the enemy, registers it with the round,
 * and queues it in EntityDestructionManager.destroyOnLeave so it is removed when round props are
 * despawned. Each failure path reports through NotifyFailureClientRpc, which every client receives
 * but only the requester displays.
 */
using System;
using System.Collections.Generic;
using Unity.Netcode;
using UnityEngine;
using LethalChaos.EntropySystem.Util;

namespace LethalChaos.EntropySystem.Networking
{
    /// <summary>
    /// Client calls SpawnMonsterServerRpc → server resolves prefab + position → spawns networked copy.
    /// </summary>
    public class MonsterSpawnerNet : NetworkBehaviour
    {
        // -------- server RPC ----------
        [ServerRpc(RequireOwnership = false)]
        public void SpawnMonsterServerRpc(string monsterName,
                                          Vector3 position,
                                          bool useRandom,
                                          ulong senderClientId)
        {
            if (NetworkManager == null || !NetworkManager.IsListening) return;

            // senderClientId is supplied by the caller as a plain argument and is used only for
            // logging and to address the failure tip.
            Debug.Log($"[MonsterSpawnerNet] SpawnMonsterServerRpc received – monster='{monsterName}' useRandom={useRandom} sender={senderClientId}");

            RoundManager rm = RoundManager.Instance;
            if (rm == null || rm.currentLevel == null)
            {
                Debug.LogWarning("[MonsterSpawnerNet] Spawn blocked – no moon loaded.");
                NotifyFailureClientRpc(senderClientId, "No moon loaded.");
                return;
            }

            // resolve spawn position (if random, pick an outside AI node)
            Vector3 targetPos = useRandom ? GetRandomOutsidePosition(rm) : position;
            // Vector3.zero doubles as the "no position" result of GetRandomOutsidePosition, so an
            // explicit request for exactly the origin is rejected as well.
            if (targetPos == Vector3.zero)
            {
                Debug.LogWarning("[MonsterSpawnerNet] Spawn blocked – could not resolve a valid position.");
                NotifyFailureClientRpc(senderClientId, "Could not find a valid spawn position.");
                return;
            }

            // resolve prefab from name against current level pools
            GameObject enemyPrefab = FindEnemyPrefab(monsterName, rm);
            if (enemyPrefab == null)
            {
                Debug.LogWarning($"[MonsterSpawnerNet] No enemy found matching '{monsterName}'.");
                NotifyFailureClientRpc(senderClientId, $"Enemy '{monsterName}' not found.");
                return;
            }

            try
            {
                GameObject inst = UnityEngine.Object.Instantiate(enemyPrefab, targetPos, Quaternion.identity);
                // GetComponentInChildren also checks the root, so the NetworkObject may sit on the
                // root or any child; without one the server-only instance is destroyed.
                NetworkObject netObj = inst.GetComponentInChildren<NetworkObject>();
                if (netObj == null)
                {
                    Debug.LogError("[MonsterSpawnerNet] Spawned prefab has no NetworkObject!");
                    UnityEngine.Object.Destroy(inst);
                    NotifyFailureClientRpc(senderClientId, "Prefab missing NetworkObject.");
                    return;
                }

                netObj.Spawn(destroyWithScene: true);

                // EnemyAI is read from the root only; when present the enemy joins SpawnedEnemies
                // and its type's numberSpawned is incremented.
                EnemyAI ai = inst.GetComponent<EnemyAI>();
                if (ai != null)
                {
                    rm.SpawnedEnemies.Add(ai);
                    ai.enemyType.numberSpawned++;
                }
                
                // Queued for destruction in the DespawnPropsAtEndOfRound hook, whether or not it
                // has an EnemyAI.
                EntityDestructionManager.destroyOnLeave.Add(inst);

                Debug.Log($"[MonsterSpawnerNet] Spawned '{monsterName}' at {targetPos} (requested by client {senderClientId}).");
            }
            catch (Exception ex)
            {
                Debug.LogError($"[MonsterSpawnerNet] Spawn threw: {ex}");
                NotifyFailureClientRpc(senderClientId, "Exception during spawn – check logs.");
            }
        }

        // -------- client → only that client notifies --------
        [ClientRpc]
        private void NotifyFailureClientRpc(ulong targetClientId, string reason)
        {
            if (NetworkManager == null || !NetworkManager.IsListening) return;
            // A ClientRpc reaches every client, so all but the requester return here; the host,
            // also a client, passes when it made the request.
            if (NetworkManager.Singleton.LocalClientId != targetClientId) return;

            Debug.LogWarning($"[MonsterSpawnerNet] Spawn failed: {reason}");
            HUDManager.Instance?.DisplayTip("Monster Spawner", $"Spawn failed: {reason}", true, false, "LC_Tip1");
        }

        // -------- helpers --------
        private static GameObject FindEnemyPrefab(string name, RoundManager rm)
        {
            // Matching is a case-insensitive substring test on enemyName and the first hit wins,
            // so " Bar " becomes "bar" and picks an enemy named "Foo Bar" if it comes first. An
            // empty or blank name matches the first enemy checked.
            string key = name.Trim().ToLowerInvariant();

            // search current level enemy pools
            List<SpawnableEnemyWithRarity> pools = new List<SpawnableEnemyWithRarity>();
            // Pools are scanned in order Enemies, OutsideEnemies, DaytimeEnemies, so a name
            // present in several lists is taken from the earliest one.
            if (rm.currentLevel != null)
            {
                if (rm.currentLevel.Enemies != null) pools.AddRange(rm.currentLevel.Enemies);
                if (rm.currentLevel.OutsideEnemies != null) pools.AddRange(rm.currentLevel.OutsideEnemies);
                if (rm.currentLevel.DaytimeEnemies != null) pools.AddRange(rm.currentLevel.DaytimeEnemies);
            }

            foreach (var sp in pools)
            {
                if (sp?.enemyType == null) continue;
                if (sp.enemyType.enemyName.ToLowerInvariant().Contains(key))
                    return sp.enemyType.enemyPrefab;
            }

            // fallback: search all loaded EnemyType assets
            EnemyType[] all = Resources.FindObjectsOfTypeAll<EnemyType>();
            // The fallback covers enemy types loaded in memory but absent from this level's pools,
            // so a moon can spawn enemies it never lists.
            foreach (var et in all)
            {
                if (et == null || et.enemyPrefab == null) continue;
                if (et.enemyName.ToLowerInvariant().Contains(key))
                    return et.enemyPrefab;
            }

            return null;
        }

        private static Vector3 GetRandomOutsidePosition(RoundManager rm)
        {
            if (rm.outsideAINodes == null || rm.outsideAINodes.Length == 0) return Vector3.zero;
            int idx = UnityEngine.Random.Range(0, rm.outsideAINodes.Length);
            return rm.outsideAINodes[idx].transform.position;
        }

        private static Vector3 GetRandomInsideNode(RoundManager m)
        {
            if (m.insideAINodes == null || m.insideAINodes.Length == 0) return Vector3.zero;
            int idx = UnityEngine.Random.Range(0, m.insideAINodes.Length);
            return m.insideAINodes[idx].transform.position;
        }
    }
}
