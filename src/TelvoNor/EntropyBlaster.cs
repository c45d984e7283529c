/*
 * Runs the work of each chaos event: it finds a spot near a player, spawns networked enemies,
 * hazards, props, items and vehicles there, and asks clients through Plugin.rpcCalls to play
 * explosions, strikes, sounds and player effects. Most event methods take a target and a flag
 * saying whether it is a player. For a player, the spot comes from safeRandomizedPositionFlex;
 * otherwise the target's own position is used. safeRandomizedPositionFlex tries random NavMesh
 * points in a ring around the nearest player and then falls back to safeNodePosition, which picks
 * an AI node in that ring; both report failure as Vector3.zero, and most callers skip the event on
 * zero. Static Accumulators values shrink chances and radii after each use, EventThrottler
 * counters are decremented when a summon produces nothing, and spawned objects go into
 * EntityDestructionManager lists. Timed events are async methods that wait with Task.Delay and
 * then destroy or keep what they spawned.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Unity.Netcode;
using GameNetcodeStuff;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using LethalLib.Modules;

using static HoarderBugAI;
using LethalChaos.EntropySystem.Util;
using LethalChaos;

namespace TelvoNor
{
	/// <summary>
	/// Every member is static except FindGameObjectsWithLayer and eggExplosion, which need an
	/// instance.
	/// </summary>
	public class entropyBlaster
	{
		/// <summary>
		/// Spider clone made on the first spawnWeb call and reused by every later call to send
		/// web-trap RPCs; it stays null until then.
		/// </summary>
		public static GameObject spoderRef;

		/// <summary>
		/// Method to check if at least one player is inside a normal facility
		/// </summary>
		/// <returns>TRUE if one or more players in factory</returns>
		public static bool oneOrMorePlayersInFactory()
		{
			// Any exception while scanning is logged and treated as no player inside, so callers
			// get false rather than an error.
			try
			{
				GameObject[] pls = entropyBlaster.getPlayers();
				foreach (GameObject g in pls)
				{
					// Objects tagged Player that carry no PlayerControllerB are skipped by the
					// null check.
					PlayerControllerB pc = g.GetComponent<PlayerControllerB>();
					if (pc != null && pc.isInsideFactory)
					{
						return true;
					}

				}

			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError("Lethal Chaos: oneOrMorePlayersInFactory method failure -> " + e.ToString());
			}

			return false;
		}

		/// <summary>
		/// Method to check if a player is in a normal factory
		/// </summary>
		/// <param name="player"></param>
		/// <returns></returns>
		public static bool playerInFactory(GameObject player)
		{
			// Expects the object to carry a PlayerControllerB; this method has no null check or
			// catch.
			PlayerControllerB pc = player.GetComponent<PlayerControllerB>();
			return pc.isInsideFactory;
		}
		/// <summary>
		/// Calculate the nearest player to a coordinate
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public static float nearestPlayerToCoordDistance(Vector3 position)
		{
			// With no tagged players the loop never runs and Mathf.Infinity is returned; if the
			// scan throws, the result is 0.
			try
			{
				GameObject[] pls = entropyBlaster.getPlayers();
				float distance = Mathf.Infinity; //start it maxed out
				foreach (GameObject g in pls)
				{
					float dist = (g.transform.position - position).magnitude;
					if (dist < distance)
					{
						distance = dist;
					}

				}

				return distance;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError("Lethal Chaos: nearestPlayerToCoordDistance method failure -> " + e.ToString());
			}

			return 0;
		}
		/// <summary>
		/// Find and return the nearest player to a position
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public static GameObject nearestPlayerToCoord(Vector3 position)
		{
			// Stays null when no object is tagged Player or the scan throws, so callers that use
			// the result need at least one player present.
			GameObject targetPlayer = null;
			try
			{
				GameObject[] pls = entropyBlaster.getPlayers();
				float distance = Mathf.Infinity; //start it maxed out
				foreach (GameObject g in pls)
				{
					float dist = (g.transform.position - position).magnitude;
					if (dist < distance)
					{
						distance = dist;
						targetPlayer = g;
					}

				}

				return targetPlayer;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError("Lethal Chaos: nearestPlayerToCoord method failure -> " + e.ToString());
			}

			return targetPlayer;
		}


		/// <summary>
		/// Returns all game objects tagged as players
		/// </summary>
		/// <returns></returns>
		public static GameObject[] getPlayers()
		{
			// Unity's tag lookup only finds active objects, and each call searches the scene
			// again, so every distance helper pays that cost per call.
			return GameObject.FindGameObjectsWithTag("Player");
		}

		/// <summary>
		/// Returns a random spawn locator that is suitable for a mob to spawn and does not conflict with terrain or other spawns
		/// </summary>
		/// <returns></returns>
		public static Vector3 safeNodePosition(GameObject target, float inner_threshold, float outer_threshold, int areaCode)
		{
			try
			{
				// The ring is measured from the player nearest to the target, and the inside or
				// outside node set follows that player's isInsideFactory flag.
				GameObject nearestPlayer = nearestPlayerToCoord(target.transform.position);
				PlayerControllerB pc = nearestPlayer.GetComponent<PlayerControllerB>();
				GameObject[] AINodes = null;
				RoundManager rm = RoundManager.Instance;
				// areaCode 1 restricts the search to inside and 2 to outside. A mismatch with the
				// nearest player's location returns Vector3.zero at once, and any other code
				// allows both.
				if (pc.isInsideFactory && areaCode == 2)
				{
					return Vector3.zero;
				}
				if (!pc.isInsideFactory && areaCode == 1)
				{
					return Vector3.zero;
				}

				if (pc.isInsideFactory)
				{
					AINodes = rm.insideAINodes;
				}
				else
				{
					AINodes = rm.outsideAINodes;
				}

				List<GameObject> acceptableNodes = new List<GameObject>();
				foreach (GameObject g in AINodes)
				{
					// A node qualifies only if the distance to its own nearest player lies
					// strictly between the thresholds. For example, with inner 3 and outer 25, a
					// node whose nearest player is 10 m away is accepted, while one at 2 m or 30 m
					// is not.
					float dist = entropyBlaster.nearestPlayerToCoordDistance(g.transform.position);
					if (dist > inner_threshold && dist < outer_threshold)
					{
						acceptableNodes.Add(g);
					}

				}

				// No qualifying node gives Vector3.zero, the same sentinel used for an area
				// mismatch.
				if (acceptableNodes.Count <= 0)
				{
					return Vector3.zero;
				}
				// Next's upper bound is exclusive, so the pick is a uniform index over the
				// accepted nodes using the shared EntropyEngine generator.
				return acceptableNodes[EntropyEngine.rnd.Next(0, acceptableNodes.Count)].transform.position;
			}
			catch (Exception e)
			{
				// Errors are logged and turned into Vector3.zero; one example is a null nearest
				// player when nobody is tagged Player.
				Debug.LogError(e);
				return Vector3.zero;
			}


		}

		/// <summary>
		/// Returns a position flex, this means it attempts to randomize a location as much as possible, at the potential of possibly messing up navmesh pathing
		/// This can work well in labyrinths such as the containment unit and monastery where nav nodes are scarce
		/// Returns a safe position otherwise if it fails
		/// </summary>
		/// <returns></returns>
		public static Vector3 safeRandomizedPositionFlex(GameObject target, float inner_threshold, float outer_threshold, int areaCode, NavMeshHit navHit = new NavMeshHit())
		{
			try
			{

				// Runs up to five rounds. Each round re-reads the nearest player and tries up to
				// five random points. navHit serves only as scratch output for SamplePosition.
				// width is the ring beyond inner_threshold: with inner 3 and outer 25 it is 22, so
				// each offset is 3 plus up to 22, putting x and z each 3–25 m from the player in
				// the chosen direction.
				float width = outer_threshold - inner_threshold;
				for (int k = 0; k < 5; k++)
				{
					GameObject nearestPlayer = entropyBlaster.nearestPlayerToCoord(target.transform.position);
					PlayerControllerB pc = nearestPlayer.GetComponent<PlayerControllerB>();

					//area code 1 = inside, area code 2 = outside, else anywhere
					if (pc.isInsideFactory && areaCode == 2)
					{
						return Vector3.zero;
					}
					if (!pc.isInsideFactory && areaCode == 1)
					{
						return Vector3.zero;
					}

					// The two signs pick one of four quadrants around the player, so every point
					// tried in a round lands in the same quadrant.
					int sign = 1;
					int sign2 = 1;
					if (EntropyEngine.rnd.NextDouble() < 0.5)
					{
						sign = -1;
					}
					if (EntropyEngine.rnd.NextDouble() < 0.5)
					{
						sign2 = -1;
					}
					int count = 5;
					while (count > 0)
					{
						count--;
						try
						{

							float xCoord = nearestPlayer.transform.position.x + (inner_threshold + width * (float)EntropyEngine.rnd.NextDouble()) * sign;
							float zCoord = nearestPlayer.transform.position.z + (inner_threshold + width * (float)EntropyEngine.rnd.NextDouble()) * sign2;
							// The candidate keeps the player's height. SamplePosition then snaps
							// it to the nearest NavMesh point within the ring width, searching
							// all areas (mask -1).
							Vector3 spawnPositionPoint = new Vector3(xCoord, nearestPlayer.transform.position.y, zCoord);

							if (NavMesh.SamplePosition(spawnPositionPoint, out navHit, width, -1))
							{ //Does it find any navmesh?
								// A snapped point can drift closer to some player than
								// inner_threshold, so it is used only if every player is at least
								// that far away.
								if (entropyBlaster.avoidsAllPlayers(inner_threshold, navHit.position))
								{
									return navHit.position;
								}
							}
						}
						catch (Exception e)
						{
							count--;
						}
					}
					Debug.Log("Lethal Chaos: Position Flex failed, trying safeRandomizedPosition");
				}
				/*Failsafe since we only have 5 attempts per player*/
				return entropyBlaster.safeNodePosition(target, inner_threshold, outer_threshold, areaCode);
			}
			catch (Exception e)
			{
				// Errors outside the inner try end the whole search with Vector3.zero; one example
				// is a null nearest player when nobody is tagged Player.
				Debug.LogError(e);
				return Vector3.zero;
			}


		}


		/// <summary>
		/// Checks every entry of allPlayerScripts rather than tagged objects, and skips missing or
		/// destroyed entries. A distance exactly equal to inner_threshold passes, so with
		/// inner_threshold 0 the result is true.
		/// </summary>
		public static bool avoidsAllPlayers(float inner_threshold, Vector3 pos)
		{
			RoundManager rm = RoundManager.Instance;
			foreach (PlayerControllerB pc in rm.playersManager.allPlayerScripts)
			{
				if (!pc || !pc.gameObject)
				{
					continue;
				}
				if (Vector3.Distance(pc.gameObject.transform.position, pos) < inner_threshold)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Spawn boom boom
		/// </summary>
		/// <param name="target"></param>
		public static void bomb(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Bomb Trigger");
			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				// The minimum distance is 8 × explosionSafetyMult + 5, and the multiplier shrinks
				// after each player-targeted bomb. If the multiplier is 1, the first bomb keeps at
				// least 13 m away, the next 8 × 0.9 + 5 = 12.2 m, and later bombs approach 5 m;
				// the outer bound stays at 30 m.
				pos = safeRandomizedPositionFlex(target, 8 * Accumulators.explosionSafetyMult + 5, 30, 0);

				Accumulators.explosionSafetyMult *= 0.9f;
			}
			else
			{
				pos = target.transform.position;
			}
			// Only this side chooses the spot; spawnExplosionClientRpc has each client create the
			// explosion there.
			if (pos != Vector3.zero)
			{
				Plugin.rpcCalls.spawnExplosionClientRpc(pos);
			}
		}

		/// <summary>
		/// Spawns a random outside enemy near a given position
		/// </summary>
		/// <param name="target"></param>
		public static void SpawnRandomOutsideEnemyNear(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Random Outside EnemyTrigger");
			RoundManager rm = RoundManager.Instance;
			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				// areaCode 2 requires the nearest player to be outside, with a ring of 3–25 m.
				pos = safeRandomizedPositionFlex(target, 3, 25, 2);
			}
			else
			{
				// A non-player target never spawns an enemy. As on every path below that spawns
				// nothing, the throttler's summon count and its EnemyOutside trigger total are
				// decremented.
				EventThrottler.summons--;
				EventThrottler.triggerTotals[(int)EventThrottler.EventTriggerTypes.EnemyOutside]--;
				return;
			}

			if (pos != Vector3.zero)
			{
				// enemySpawnMult acts as the spawn probability. Each outside spawn multiplies it
				// by 0.95 (e.g. 1 → 0.95 → 0.9025), so repeated events get rarer; the inside
				// spawner uses 0.9 on the same value.
				if (EntropyEngine.rnd.NextDouble() < Accumulators.enemySpawnMult)
				{
					int ceil = rm.currentLevel.OutsideEnemies.Count;
					// The exclusive upper bound makes every listed outside enemy possible, and the
					// level must list at least one.
					int spawnNum = EntropyEngine.rnd.Next(0, ceil);
					GameObject obj = UnityEngine.Object.Instantiate(rm.currentLevel.OutsideEnemies[spawnNum].enemyType.enemyPrefab, pos, Quaternion.Euler(Vector3.zero));
					// Spawn(true) ties the enemy to the scene. It is also added to SpawnedEnemies,
					// counted in its type's numberSpawned and queued in destroyOnLeave.
					obj.gameObject.GetComponentInChildren<NetworkObject>().Spawn(true);
					rm.SpawnedEnemies.Add(obj.GetComponent<EnemyAI>());
					obj.GetComponent<EnemyAI>().enemyType.numberSpawned++;
					EntityDestructionManager.destroyOnLeave.Add(obj);

					Accumulators.enemySpawnMult *= 0.95f;
				}
				else
				{
					EventThrottler.summons--;
					EventThrottler.triggerTotals[(int)EventThrottler.EventTriggerTypes.EnemyOutside]--;
				}
			}
			else
			{
				EventThrottler.summons--;
				EventThrottler.triggerTotals[(int)EventThrottler.EventTriggerTypes.EnemyOutside]--;
			}

		}

		/// <summary>
		/// Spawns a random inside enemy near a given position
		/// </summary>
		/// <param name="target"></param>
		public static void SpawnRandomInsideEnemyNear(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Random Inside EnemyTrigger");
			RoundManager rm = RoundManager.Instance;
			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				// areaCode 1 requires the nearest player to be inside, with a tighter ring of 3–15
				// m.
				pos = safeRandomizedPositionFlex(target, 3, 15, 1);
			}
			else
			{
				// Same bookkeeping as the outside spawner, but applied to the HostilesInside
				// trigger total.
				EventThrottler.summons--;
				EventThrottler.triggerTotals[(int)EventThrottler.EventTriggerTypes.HostilesInside]--;
				return;
			}

			if (pos != Vector3.zero)
			{
				if (EntropyEngine.rnd.NextDouble() < Accumulators.enemySpawnMult)
				{
					int ceil = rm.currentLevel.Enemies.Count;
					int spawnNum = EntropyEngine.rnd.Next(0, ceil);
					GameObject obj = UnityEngine.Object.Instantiate(rm.currentLevel.Enemies[spawnNum].enemyType.enemyPrefab, pos, Quaternion.Euler(Vector3.zero));
					obj.gameObject.GetComponentInChildren<NetworkObject>().Spawn(true);
					rm.SpawnedEnemies.Add(obj.GetComponent<EnemyAI>());
					obj.GetComponent<EnemyAI>().enemyType.numberSpawned++;
					EntityDestructionManager.destroyOnLeave.Add(obj);
					// Inside spawns lower the shared chance faster, ×0.9 each time: e.g. 1 → 0.9 →
					// 0.81.
					Accumulators.enemySpawnMult *= 0.9f;
				}
				else
				{
					EventThrottler.summons--;
					EventThrottler.triggerTotals[(int)EventThrottler.EventTriggerTypes.HostilesInside]--;
				}
			}
			else
			{
				EventThrottler.summons--;
				EventThrottler.triggerTotals[(int)EventThrottler.EventTriggerTypes.HostilesInside]--;
			}



		}


		public static void spawnRandomEnemy(GameObject target)
		{


		}

		/// <summary>
		/// Spawns a random hazard near a target
		/// </summary>
		/// <param name="target"></param>
		public static void spawnRandomHazard(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Spawn Random Hazard Trigger");
			Vector3 pos = Vector3.zero;
			Quaternion rot = UnityEngine.Random.rotation;
			if (targetIsPlayer)
			{
				// Uses a 12–20 m ring in any area; a non-player target puts the hazard on the
				// target itself.
				pos = safeRandomizedPositionFlex(target, 12, 20, 0);
			}
			else
			{
				pos = target.transform.position;

			}
			if (pos == Vector3.zero)
			{
				return;
			}
			else
			{
				RoundManager rm = RoundManager.Instance;
				int mapOptionIndex = EntropyEngine.rnd.Next(0, rm.currentLevel.spawnableMapObjects.Length);
				// Picks uniformly among the level's spawnable map objects and parents the clone
				// under the shared btransform.
				GameObject mapObj = UnityEngine.Object.Instantiate(rm.currentLevel.spawnableMapObjects[mapOptionIndex].prefabToSpawn, pos, Quaternion.identity, btransform);
				mapObj.GetComponent<Unity.Netcode.NetworkObject>().Spawn(destroyWithScene: true);
				EntityDestructionManager.destroyOnLeave.Add(mapObj);
			}


		}

		/// <summary>
		/// Spawn a random turret
		/// </summary>
		/// <param name="target"></param>
		public static void spawnTurret(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Spawn Turret Trigger");
			Quaternion rot = UnityEngine.Random.rotation;

			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				pos = safeRandomizedPositionFlex(target, 12, 40, 0);
			}
			else
			{
				pos = target.transform.position;
			}
			if (pos == Vector3.zero)
			{
				return;
			}
			else
			{
				RoundManager rm = RoundManager.Instance;
				// Always uses entry 1 of the level's spawnable map objects, at 12–40 m from the
				// player, so the level must list at least two entries.
				GameObject mapObj = UnityEngine.Object.Instantiate(rm.currentLevel.spawnableMapObjects[1].prefabToSpawn, pos, Quaternion.identity, btransform);
				mapObj.GetComponent<NetworkObject>().Spawn(destroyWithScene: true);
				EntityDestructionManager.destroyOnLeave.Add(mapObj);
			}


		}

		/// <summary>
		/// spawns a land mine
		/// </summary>
		/// <param name="target"></param>
		public static void spawnMine(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Spawn Mine Trigger");


			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				pos = safeRandomizedPositionFlex(target, 10, 20, 0);
			}
			else
			{
				pos = target.transform.position;
			}
			if (pos == Vector3.zero)
			{
				return;
			}
			else
			{
				RoundManager rm = RoundManager.Instance;
				// Uses entry 0 of the same list, at 10–20 m.
				GameObject mapObj = UnityEngine.Object.Instantiate(rm.currentLevel.spawnableMapObjects[0].prefabToSpawn, pos, Quaternion.identity, btransform);
				mapObj.GetComponent<NetworkObject>().Spawn(destroyWithScene: true);
				EntityDestructionManager.destroyOnLeave.Add(mapObj);
			}


		}


		/// <summary>
		/// Scans every active GameObject in the scene for the given layer. It returns null rather
		/// than an empty array when none match, so callers must check for null.
		/// </summary>
		public UnityEngine.GameObject[] FindGameObjectsWithLayer(int layer)
		{
			GameObject[] gameObjects = UnityEngine.Object.FindObjectsOfType<UnityEngine.GameObject>();
			List<GameObject> goList = new List<GameObject>();

			for (int i = 0; i < gameObjects.Length; i++)
			{
				if (gameObjects[i].layer == layer)
				{
					goList.Add(gameObjects[i]);
				}
			}
			if (goList.Count == 0)
			{
				return null;
			}
			return goList.ToArray();
		}

		/// <summary>
		/// Spawn a hive
		/// </summary>
		/// <param name="target"></param>
		public static void spawnHive(GameObject target, bool targetIsPlayer)
		{
			RoundManager rm = RoundManager.Instance;
			Quaternion rot = UnityEngine.Random.rotation;

			UnityEngine.Debug.Log("Lethal Chaos: Spawn Hive Trigger");


			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				// Outside only (areaCode 2) at 12–60 m; non-player targets do nothing.
				pos = safeRandomizedPositionFlex(target, 12, 60, 2);
			}
			else
			{
				return;
			}
			if (pos == Vector3.zero)
			{
				return;
			}
			else
			{
				// FindObjectsOfTypeAll also returns inactive objects, so the first RedLocustBees
				// found serves as the template, and at least one must be loaded.
				RedLocustBees[] lst = UnityEngine.Resources.FindObjectsOfTypeAll<RedLocustBees>();
				RedLocustBees bees = lst[0];
				UnityEngine.Debug.Log("bee obj: " + bees.name + " - " + bees.GetType() + " - " + bees.ToString());
				GameObject hive = bees.gameObject;

				// The clone is parented under a new empty GameObject, spawned on the network,
				// listed in SpawnedEnemies, and then activated.
				GameObject mapObj = UnityEngine.Object.Instantiate(hive, pos, Quaternion.identity, new GameObject().transform);

				mapObj.GetComponentInChildren<Unity.Netcode.NetworkObject>().Spawn(destroyWithScene: true);
				rm.SpawnedEnemies.Add(mapObj.GetComponent<EnemyAI>());

				mapObj.SetActive(true);

				
			}


		}

		public static void spawnRandomPropInside(GameObject target, bool targetIsPlayer)
		{
			RoundManager rm = RoundManager.Instance;

			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				// Uses a 7–15 m ring in any area; the outside variant differs only in its 40 m
				// outer radius and its log text.
				pos = safeRandomizedPositionFlex(target, 7, 15, 0);
			}
			else
			{
				pos = target.transform.position;
			}
			if (pos == Vector3.zero)
			{
				return;
			}
			else
			{
				try
				{
					// Templates are the SpawnSyncedObject components active in the scene. A random
					// one's spawnPrefab is cloned with the target's rotation.
					SpawnSyncedObject[] objs = UnityEngine.Object.FindObjectsOfType<SpawnSyncedObject>();
					if (objs != null)
					{
						rm.mapPropsContainer = GameObject.FindGameObjectWithTag("MapPropsContainer");
						
						UnityEngine.Debug.Log($"Lethal Chaos: Spawning synced inside prop on server. Choices Length: {objs.Length}");
						// With no such objects the array is empty and Next(0, 0) gives 0, which
						// throws on indexing; the catch logs this and nothing spawns.
						int propSpawn = EntropyEngine.rnd.Next(0, objs.Length);	
						GameObject prop = UnityEngine.Object.Instantiate(objs[propSpawn].spawnPrefab, pos, target.transform.rotation, new GameObject().transform);
						if (prop != null)
						{
							prop.GetComponent<NetworkObject>().Spawn(destroyWithScene: true);
							// The prop is tracked both in RoundManager's spawnedSyncedObjects and
							// in destroyOnLeave.
							rm.spawnedSyncedObjects.Add(prop);
							EntityDestructionManager.destroyOnLeave.Add(prop);
						}
					}
				}
				catch (Exception e)
				{
					UnityEngine.Debug.Log($"Exception! Unable to sync spawned objects on host; {e}");
					return;
				}
			}
		}

		public static void spawnRandomPropOutside(GameObject target, bool targetIsPlayer)
		{
			RoundManager rm = RoundManager.Instance;
			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				// Same flow as the inside prop, but with a 7–40 m ring.
				pos = safeRandomizedPositionFlex(target, 7, 40, 0);
			}
			else
			{
				pos = target.transform.position;
			}
			if (pos == Vector3.zero)
			{
				return;
			}
			else
			{
				try
				{
					SpawnSyncedObject[] objs = UnityEngine.Object.FindObjectsOfType<SpawnSyncedObject>();
					if (objs != null)
					{
						rm.mapPropsContainer = GameObject.FindGameObjectWithTag("MapPropsContainer");
						
						UnityEngine.Debug.Log($"Lethal Chaos: Spawning synced outside prop on server. Choices Length: {objs.Length}");
						int propSpawn = EntropyEngine.rnd.Next(0, objs.Length);
						GameObject prop = UnityEngine.Object.Instantiate(objs[propSpawn].spawnPrefab, pos, target.transform.rotation, new GameObject().transform);
						if (prop != null)
						{
							prop.GetComponent<NetworkObject>().Spawn(destroyWithScene: true);
							rm.spawnedSyncedObjects.Add(prop);
							EntityDestructionManager.destroyOnLeave.Add(prop);
						}
					}
				}
				catch (Exception e)
				{
					UnityEngine.Debug.Log($"Exception! Unable to sync spawned objects on host; {e}");
					return;
				}
			}
		}

		/// <summary>
		/// spawns a random scrap items
		/// </summary>
		/// <param name="target"></param>
		public static void spawnRandomItem(GameObject target, int id, bool targetIsPlayer)
		{
			
			// id must be a valid index into the current level's spawnableScrap; a bad id throws
			// inside the try and is only logged.
			RoundManager rm = RoundManager.Instance;
			
			try
			{
				UnityEngine.Debug.Log($"Lethal Chaos: Spawning synced item on server.");

				Vector3 pos = Vector3.zero;
				Quaternion rot = UnityEngine.Random.rotation;
				if (targetIsPlayer)
				{
					pos = safeRandomizedPositionFlex(target, 3, 20, 0);
				}
				else
				{
					pos = target.transform.position;
				}
				if (pos == Vector3.zero)
				{
					return;
				}

				// itemGetMult is the chance that the item appears, and it falls to 70% of itself
				// after each success: e.g. 1 → 0.7 → 0.49.
				if (EntropyEngine.rnd.NextDouble() < Accumulators.itemGetMult)
				{

					Item spawnableItem = rm.currentLevel.spawnableScrap[id].spawnableItem;
					GameObject gameObject = UnityEngine.Object.Instantiate(spawnableItem.spawnPrefab, pos, Quaternion.identity, new GameObject().transform);
					GrabbableObject grabbable = gameObject.GetComponent<GrabbableObject>();

					// Sets the item to its configured resting rotation and zeroes fallTime before
					// the network spawn.
					grabbable.transform.rotation = Quaternion.Euler(grabbable.itemProperties.restingRotation);
					grabbable.fallTime = 0f;
					// The value is a random integer in [minValue, maxValue) scaled by the level
					// multiplier and truncated. For example, min 50 and max 100 with a roll of 80
					// and a multiplier of 0.4 gives 32.
					grabbable.scrapValue = (int)(EntropyEngine.rnd.Next(spawnableItem.minValue, spawnableItem.maxValue) * rm.scrapValueMultiplier);
					grabbable.SetScrapValue(grabbable.scrapValue);
					NetworkObject networkObject = gameObject.GetComponent<NetworkObject>();
					networkObject.Spawn();
					int[] scrapValues = new int[1]
					{
						grabbable.scrapValue
					};
					NetworkObjectReference[] scrapRefs = new NetworkObjectReference[1]
					{
						networkObject
					};
					rm.SyncScrapValuesClientRpc(scrapRefs, scrapValues);
					Accumulators.itemGetMult *= 0.7f;
					gameObject.GetComponent<GrabbableObject>().SetScrapValue(grabbable.scrapValue);
					// Registered in destroyOnFail, unlike the enemies and hazards, which go to
					// destroyOnLeave.
					EntityDestructionManager.destroyOnFail.Add(gameObject);
				}
			}
			catch (Exception e)
			{
				UnityEngine.Debug.Log($"Exception! Unable to sync spawned objects on host; {e}");

				return;
			}

		}

		public static void teleportPlayer(GameObject target, bool targetIsPlayer)
		{
			if (targetIsPlayer)
			{
				UnityEngine.Debug.Log("Lethal Chaos: Teleporting Player.");
				// The player moved is the one nearest the target. The destination is a flex
				// position 0–25 m from that same player, and the RPC names the player by
				// NetworkObjectId. A non-player target does nothing.
				GameObject pl = entropyBlaster.nearestPlayerToCoord(target.transform.position);
				PlayerControllerB pc = pl.GetComponent<PlayerControllerB>();
				Vector3 pos = Vector3.zero;
				pos = entropyBlaster.safeRandomizedPositionFlex(target, 0, 25, 0);
				Plugin.rpcCalls.teleportPlayerClientRpc(pc.NetworkObjectId, pos);
			}

		}

		/// <summary>
		/// Create a bolt effect
		/// </summary>
		/// <param name="target"></param>
		public static void LBolt(GameObject target, bool targetIsPlayer)
		{

			UnityEngine.Debug.Log("Lethal Chaos: Spawning LBolt");
			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				// lightningSafetyMult shrinks before it is used, so even the first strike has a
				// reduced outer radius. If it starts at 1, the ring is 4 to 40 × 0.96 + 15 = 53.4
				// m, and the next is 4 to about 51.9 m.
				Accumulators.lightningSafetyMult *= 0.96f;
				pos = safeRandomizedPositionFlex(target, 4, 40 * Accumulators.lightningSafetyMult + 15, 0);
			}
			else
			{
				pos = target.transform.position;
			}

			if (pos != Vector3.zero)
			{
				Plugin.rpcCalls.lightningStrikeClientRpc(pos);
			}
			else
			{
				return;
			}





		}
		/// <summary>
		/// Enter a drunk effect onto a player
		/// </summary>
		/// <param name="target"></param>
		public static void drunk(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Making Player Drunk.");

			// Affects the player nearest the target whatever the flag says, and needs at least one
			// tagged player.
			GameObject pl = entropyBlaster.nearestPlayerToCoord(target.transform.position);
			PlayerControllerB pc = pl.GetComponent<PlayerControllerB>();

			Plugin.rpcCalls.makePlayerDrunkClientRpc(pc.NetworkObjectId);





		}
		/// <summary>
		/// flash all lights inside
		/// </summary>
		public async static void lightFlicker()
		{
			UnityEngine.Debug.Log("Flickering Player Lights");
			Plugin.rpcCalls.lightFlickerClientRpc();

		}
		/// <summary>
		/// Jump time forward
		/// </summary>
		public static void timeJumpForward()
		{
			UnityEngine.Debug.Log("Lethal Chaos: Jumping Time Forward");
			Plugin.rpcCalls.timeJumpForwardClientRpc();
		}
		public static void timeJumpBackward()
		{
			UnityEngine.Debug.Log("Lethal Chaos: Jumping Time Backward");
			Plugin.rpcCalls.timeJumpBackwardClientRpc();
		}


		/// <summary>
		/// Adds the quicksand to the moon, could be buggy
		/// </summary>
		public static void qsand(GameObject target, bool targetIsPlayer)
		{

			UnityEngine.Debug.Log("Lethal Chaos: Adding Quicksand.");


			//spawn up to 120 meters away
			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				pos = safeRandomizedPositionFlex(target, 0, 120, 0);
			}
			else
			{
				return;
			}

			if (pos != Vector3.zero)
			{
				// Clients place the quicksand at the point chosen here.
				Plugin.rpcCalls.qsandClientRpc(pos);
			}
			else
			{
				return;
			}

		}

		/// <summary>
		/// plays an insanity sound near a player
		/// </summary>
		public static void playSoundInsane(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Insanity Sound.");
			SoundManager manager = SoundManager.Instance;
			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				// A 0–1 m ring puts the sound almost on the nearest player.
				pos = safeRandomizedPositionFlex(target, 0, 1, 0);
			}
			else
			{
				return;
			}
			// Next(0, 2) yields 0 or 1, choosing between two clip indices; SoundManager's
			// ClientRpc delivers the sound.
			manager.PlayAudio1AtPositionClientRpc(pos, EntropyEngine.rnd.Next(0, 2));
		}

		/// <summary>
		/// plays ship speaker noises o_o
		/// </summary>
		public static void indoorJumpscare(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Indoor Spook.");


			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				// The position serves only as a gate: the creak plays only when the nearest player
				// is inside (areaCode 1) and a spot 15–120 m away exists.
				pos = safeRandomizedPositionFlex(target, 15, 120, 1);
			}
			else
			{
				return;
			}

			if (pos != Vector3.zero)
			{
				// Plays a ship creak clip through the ship's ambiance audio source, with randomize
				// false.
				RoundManager.PlayRandomClip(StartOfRound.Instance.shipAmbianceAudio, StartOfRound.Instance.shipCreakSFX, randomize: false);
			}
			else
			{
				return;
			}

		}

		public static async void wormFromHell(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Worm From Hell.");

			Vector3 position = Vector3.zero;
			// Uses a 0–45 m ring in any area.
			position = safeRandomizedPositionFlex(target, 0, 45, 0);

			Quaternion randRot = UnityEngine.Random.rotation;
			if (position == Vector3.zero)
				return;

			// The first loaded SandWormAI is cloned and activated as a plain object. Its enemyType
			// prefab is then instantiated separately, and that second copy is the one spawned on
			// the network and listed in SpawnedEnemies.
			SandWormAI[] worms = UnityEngine.Resources.FindObjectsOfTypeAll<SandWormAI>();
			GameObject wormBase = worms[0].gameObject;
			UnityEngine.Debug.Log("worm obj: "+wormBase.gameObject);
			GameObject worm = UnityEngine.Object.Instantiate(wormBase, position, randRot, new GameObject().transform);
			UnityEngine.Debug.Log("worm init: " + worm);
			worm.SetActive(true);

			SandWormAI wormAI = worm.GetComponent<SandWormAI>();
			GameObject worm2 = UnityEngine.Object.Instantiate(wormAI.enemyType.enemyPrefab, position, randRot);
            worm2.gameObject.GetComponentInChildren<NetworkObject>().Spawn(true);
            RoundManager.Instance.SpawnedEnemies.Add(worm2.GetComponent<EnemyAI>());
            UnityEngine.Debug.Log("AI: " + wormAI);
			wormAI.name = "gamer";
			worm2.name = "true gamer";
			SandWormAI wormAI2 = worm2.GetComponent<SandWormAI>();
			UnityEngine.Debug.Log("AI2 Comp " + wormAI2);
			UnityEngine.Debug.Log("Lethal Chaos: Worm Emerge");
			// Half a second after spawning, the networked worm is told to emerge by calling its
			// server RPC directly.
			await Task.Delay(500);
			wormAI2.EmergeServerRpc(0);

			// Both copies are destroyed after ten more seconds, whatever the worm did.
			await Task.Delay(10000);
			UnityEngine.Object.Destroy(worm2);
			UnityEngine.Object.Destroy(worm);


		}

		public static async void funnyLadder(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Funny Ladder.");

			Vector3 position = Vector3.zero;
			position = safeRandomizedPositionFlex(target, 5, 25, 0);

			Quaternion randRot = UnityEngine.Random.rotation;
			// Returns before any lookup when no spot was found.
			if (position == Vector3.zero)
				return;
			// Two copies of the first loaded ExtensionLadderItem are spawned at the same spot and
			// rotation.
			ExtensionLadderItem[] ladders = UnityEngine.Resources.FindObjectsOfTypeAll<ExtensionLadderItem>();
			GameObject ladderBase = ladders[0].gameObject;
			GameObject ladder = UnityEngine.Object.Instantiate(ladderBase, position, randRot, new GameObject().transform);
			ExtensionLadderItem ladderItem = ladder.GetComponent<ExtensionLadderItem>();
			ladder.GetComponentInChildren<NetworkObject>().Spawn(true);

			GameObject ladder2 = UnityEngine.Object.Instantiate(ladderBase, position, randRot, new GameObject().transform);
			ExtensionLadderItem ladderItem2 = ladder2.GetComponent<ExtensionLadderItem>();
			ladder2.GetComponentInChildren<NetworkObject>().Spawn(true);
			try
			{
				// Clients activate each ladder by id. A failure here is logged and swallowed, so
				// the timed check below still runs.
				Plugin.rpcCalls.activateLadderClientRpc(ladderItem.NetworkObjectId);

				Plugin.rpcCalls.activateLadderClientRpc(ladderItem2.NetworkObjectId);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.Log("bruh");
			}
			await Task.Delay(25000);
			// After 25 s each ladder that nobody ever held is destroyed; a held one is added to
			// destroyOnFail.
			if ((!ladderItem.hasBeenHeld) && (!ladderItem.isHeld))
			{
				UnityEngine.Object.Destroy(ladder);
			}

			else
			{
				EntityDestructionManager.destroyOnFail.Add(ladder);
			}
			if ((!ladderItem2.hasBeenHeld) && (!ladderItem2.isHeld))
			{
				UnityEngine.Object.Destroy(ladder2);
			}

			else
			{
				EntityDestructionManager.destroyOnFail.Add(ladder2);
			}

		}
		public static async void funnyRadio(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Funny Radio.");

			Vector3 position = Vector3.zero;
			Quaternion randRot = UnityEngine.Random.rotation;
			position = safeRandomizedPositionFlex(target, 5, 25, 0);

			
			if (position == Vector3.zero)
				return;
			BoomboxItem[] boomboxes = UnityEngine.Resources.FindObjectsOfTypeAll<BoomboxItem>();
			GameObject boomboxBase = boomboxes[0].gameObject;
			GameObject boombox = UnityEngine.Object.Instantiate(boomboxBase, position, randRot, new GameObject().transform);
			BoomboxItem boomboxItem = boombox.GetComponent<BoomboxItem>();
			boombox.GetComponentInChildren<Unity.Netcode.NetworkObject>().Spawn(true);
			// Start, ItemActivate and UseItemOnClient are called directly on this copy to make the
			// boombox play; no RPC is sent for it.
			boombox.GetComponentInChildren<BoomboxItem>().Start();
			boombox.GetComponent<BoomboxItem>().ItemActivate(true, true);
			boombox.GetComponent<BoomboxItem>().UseItemOnClient(true);
			await Task.Delay(25000);
			// Same 25 s rule as the ladder: destroyed if never held, otherwise it goes to
			// destroyOnFail.
			if ((!boomboxItem.hasBeenHeld) && (!boomboxItem.isHeld))
			{
				UnityEngine.Object.Destroy(boombox);
			}

			else
			{
				EntityDestructionManager.destroyOnFail.Add(boombox);
			}

		}
		public static async void bigBalls(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Big Balls.");


			Vector3 position = Vector3.zero;
			position = safeRandomizedPositionFlex(target, 5, 25, 0);

			Quaternion randRot = UnityEngine.Random.rotation;
			if (position == Vector3.zero)
				return;
			SoccerBallProp[] balls = UnityEngine.Resources.FindObjectsOfTypeAll<SoccerBallProp>();
			GameObject ballBase = balls[0].gameObject;
			// The ball is spawned with identity rotation, and bigBallsClientRpc lets clients apply
			// the effect to it by network id.
			GameObject ball = UnityEngine.Object.Instantiate(ballBase, position, Quaternion.identity, new GameObject().transform);
			SoccerBallProp ballProp = ball.GetComponent<SoccerBallProp>();
			ball.GetComponentInChildren<NetworkObject>().Spawn(true);
			ball.GetComponentInChildren<SoccerBallProp>().Start();

			Plugin.rpcCalls.bigBallsClientRpc(ballProp.NetworkObjectId);
			await Task.Delay(25000);
			if ((!ballProp.hasBeenHeld) && (!ballProp.isHeld))
			{
				UnityEngine.Object.Destroy(ball);
			}

			else
			{
				EntityDestructionManager.destroyOnFail.Add(ball);
			}

		}
		public static void meds(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: finally some free healthcare");

			// Same pattern as fard, burp, stunPlayer, bigBoi, miniMan and amogus: resolve the
			// player nearest the target and pass its NetworkObjectId to a ClientRpc. Each needs at
			// least one tagged player.
			GameObject pl = entropyBlaster.nearestPlayerToCoord(target.transform.position);
			PlayerControllerB pc = pl.GetComponent<PlayerControllerB>();


			Plugin.rpcCalls.medsClientRpc(pc.NetworkObjectId);


		}
		public static void fard(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: fard");

			GameObject pl = entropyBlaster.nearestPlayerToCoord(target.transform.position);
			PlayerControllerB pc = pl.GetComponent<PlayerControllerB>();


			Plugin.rpcCalls.fardClientRpc(pc.NetworkObjectId);


		}
		public static void burp(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: burp");

			GameObject pl = entropyBlaster.nearestPlayerToCoord(target.transform.position);
			PlayerControllerB pc = pl.GetComponent<PlayerControllerB>();


			Plugin.rpcCalls.burpClientRpc(pc.NetworkObjectId);


		}
		public static void stunPlayer(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: stun");

			GameObject pl = entropyBlaster.nearestPlayerToCoord(target.transform.position);
			PlayerControllerB pc = pl.GetComponent<PlayerControllerB>();


			Plugin.rpcCalls.stunClientRpc(pc.NetworkObjectId);


		}

		public static void spawnCar(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Spawn Car Trigger");
			Quaternion rot = UnityEngine.Random.rotation;

			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				pos = safeRandomizedPositionFlex(target, 10, 20, 0);
			}
			else
			{
				pos = target.transform.position;
			}
			if (pos == Vector3.zero)
			{
				return;
			}
			else
			{
				VehicleController obj = UnityEngine.Object.FindObjectsOfTypeAll(typeof(VehicleController))[0] as VehicleController;

				GameObject mapObj = UnityEngine.Object.Instantiate(obj.gameObject, pos, rot, new GameObject().transform);
				
				mapObj.GetComponent<NetworkObject>().Spawn(destroyWithScene: true);
				mapObj.GetComponent<VehicleController>().hasBeenSpawned = true;
				EntityDestructionManager.destroyOnLeave.Add(mapObj);
			}


		}
		public static bool playingPong = false;
		public static void createFrontCanvas()
		{


		}

		public static void pong(GameObject target, bool targetIsPlayer)
		{
			GameObject pl = entropyBlaster.nearestPlayerToCoord(target.transform.position);
			// This player effect checks for a missing player before use.
			if(pl == null)
			{
				UnityEngine.Debug.Log("Lethal Chaos: P O N G Blocked: player is null");
				return;
			}
			Plugin.rpcCalls.startPongGameClientRpc(pl.GetComponent<PlayerControllerB>().NetworkObjectId);


		}

		public static void pongExecute(PlayerControllerB player)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Pong Game lost (get rekt)");
			// Called when a player loses, dealing 90 damage recorded as Mauling.
			player.DamagePlayer(90, true, true, CauseOfDeath.Mauling, 2, false, default(Vector3));

		}


		/// <summary>
		/// play ship suction clip on clients
		/// </summary>
		public static void shipSuck()
		{
			Plugin.rpcCalls.startSuckClipClientRpc();
		}

		/// <summary>
		/// spawn a web trap near a target
		/// </summary>
		/// <param name="target"></param>
		public static void spawnWeb(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Spoder Web.");

			Vector3 position = Vector3.zero;
			position = safeRandomizedPositionFlex(target, 5, 25, 0);

			Quaternion randRot = UnityEngine.Random.rotation;
			if (position == Vector3.zero)
				return;
			SandSpiderAI[] spoders = UnityEngine.Resources.FindObjectsOfTypeAll<SandSpiderAI>();
			GameObject spoderBase = spoders[0].gameObject;
			GameObject spoder = null;
			// Only the first call clones a spider. The clone is spawned on the network if it has a
			// NetworkObject, activated and cached in spoderRef, and every later call reuses that
			// cached object.
			if(spoderRef == null) { 
				spoder = UnityEngine.Object.Instantiate(spoderBase, position, randRot, new GameObject().transform);
				spoderRef = spoder;
				if(spoder.GetComponentInChildren<NetworkObject>() != null)
				{
					spoder.GetComponentInChildren<NetworkObject>().Spawn(true);
				}
				spoder.gameObject.SetActive(true);
			}
			else
			{
				spoder = spoderRef;
			}
			spoderRef = spoder;
			SandSpiderAI spider = spoder.GetComponent<SandSpiderAI>();
			// The web runs from the chosen point to an end point at the same height whose x and z
			// are each offset by a random amount in (-25, 25].
			spider.SpawnWebTrapClientRpc(position, position + new Vector3((float)(25 - EntropyEngine.rnd.NextDouble() * 50), 0, (float)(25 - EntropyEngine.rnd.NextDouble() * 50)));

		}
		public static void miniMan(GameObject target)
		{
			UnityEngine.Debug.Log("Lethal Chaos: squish");

			GameObject pl = entropyBlaster.nearestPlayerToCoord(target.transform.position);
			PlayerControllerB pc = pl.GetComponent<PlayerControllerB>();


			Plugin.rpcCalls.squishClientRpc(pc.NetworkObjectId);


		}

		public static void amogus(GameObject target)
		{
			GameObject pl = entropyBlaster.nearestPlayerToCoord(target.transform.position);
			PlayerControllerB pc = pl.GetComponent<PlayerControllerB>();

			Plugin.rpcCalls.startAmogusClientRpc(pc.NetworkObjectId);

		}

		public void eggExplosion(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Egg Bomb Trigger");
			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				// Same as bomb and shares explosionSafetyMult, so either event narrows the safety
				// radius for the other.
				pos = safeRandomizedPositionFlex(target, 8 * Accumulators.explosionSafetyMult + 5, 30, 0);
				Accumulators.explosionSafetyMult *= 0.9f;
			}
			else
			{
				pos = target.transform.position;
			}

			if (pos != Vector3.zero)
			{
				Plugin.rpcCalls.spawnExplosionClientRpc(pos);
			}
		}

		/// <summary>
		/// warn players, then add a number of random outcomes to the host
		/// </summary>
		/// <param name="host"></param>
		public static void newEventOfDoom(EntropyHost host)
		{
			// Proceeds with 75% probability: a NextDouble above 0.75 returns early.
			if (EntropyEngine.rnd.NextDouble() > 0.75f)
			{
				return;
			}
			// Clients are warned with the number of outcomes about to be queued, 1 +
			// outcomeCounter, which matches the loop count below.
			Plugin.rpcCalls.newRandomEventWarningClientRpc(1 + Accumulators.outcomeCounter);
			for (int i = 0; i < 1 + Accumulators.outcomeCounter; i++)
			{
				host.addRandomOutcome();
			}

			// The counter is reset when large, then may grow. With outcomeCounter at 6, this call
			// queues 7 outcomes, resets the counter to 1, and has a 50% chance of raising it to 2
			// for the next call.
			if (Accumulators.outcomeCounter > 5)
			{
				Accumulators.outcomeCounter = 1;
			}
			if (EntropyEngine.rnd.NextDouble() > 0.5f)
			{
				Accumulators.outcomeCounter++;
			}
		}
		/// <summary>
		/// spanws one obunga!!!!!!
		/// </summary>
		/// <param name="target"></param>
		public static async void obunga(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Obunga has arrived.");

			Vector3 position = Vector3.zero;
			// Uses a 22–50 m ring in any area.
			position = safeRandomizedPositionFlex(target, 22, 50, 0);

			if (position == Vector3.zero)
				return;
			TestEnemy[] allEnemies = UnityEngine.Resources.FindObjectsOfTypeAll<TestEnemy>();

			GameObject obunga = null;
			try
			{
				foreach (TestEnemy enemy in allEnemies)
				{
					if (enemy == null) { continue; }
					var go = enemy.gameObject;
					UnityEngine.Debug.Log(go);
					// The template is the first loaded TestEnemy whose object name contains
					// capsule, compared in lower case.
					if (go != null && go.name.ToLower().Contains("capsule")) {

						GameObject obungaprefab = UnityEngine.Object.Instantiate(go, position, Quaternion.Euler(Vector3.zero));
						obungaprefab.gameObject.GetComponentInChildren<Unity.Netcode.NetworkObject>().Spawn(true);
						// Divides the clone's NavMesh agent speed by 1.5, e.g. 6 becomes 4.
						obungaprefab.GetComponent<EnemyAI>().agent.speed = obungaprefab.GetComponent<EnemyAI>().agent.speed / 1.5f;
						RoundManager.Instance.SpawnedEnemies.Add(obungaprefab.GetComponent<EnemyAI>());
						EntityDestructionManager.destroyOnLeave.Add(obungaprefab);
						Accumulators.enemySpawnMult *= 0.95f;
						Plugin.rpcCalls.notifyObungaClientRpc();
						obunga = obungaprefab;
						break;
					}
				}
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError(e);
			}
			// Stays for a random 0–30 s, then is destroyed and clients are told it left. If no
			// template matched, the throttler's EnemyOutside counters are decremented instead, as
			// in the enemy spawners.
			await Task.Delay((int)(EntropyEngine.rnd.NextDouble() * 30000));
			if (obunga)
			{
				UnityEngine.Object.Destroy(obunga);
				Plugin.rpcCalls.notifyObungaLeftClientRpc();
			}
			else
			{
				EventThrottler.summons--;
				EventThrottler.triggerTotals[(int)EventThrottler.EventTriggerTypes.EnemyOutside]--;
			}

		}

		/// <summary>
		/// spawns the missile siloes
		/// </summary>
		/// <param name="target"></param>
		public static void missileSilo(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Random missile silo");
			fireMissileSilo(target, targetIsPlayer);


		}

		/// <summary>
		/// starts a meteor shower once per day
		/// </summary>
		public static bool meteorsToday = false;
		/// <summary>
		/// After the first call sets meteorsToday, later calls do nothing until it is set back to
		/// false. The shower starts through the TimeOfDay component on the TimeAndWeather object.
		/// </summary>
		public static void meteorShower()
		{
			if (!meteorsToday)
			{
				GameObject weatherobj = GameObject.Find("TimeAndWeather");
				TimeOfDay tod = weatherobj.GetComponent<TimeOfDay>();
				tod.MeteorWeather.SetStartMeteorShower();
				meteorsToday = true;
			}
		}

		/// <summary>
		/// replace textures with copies of pc
		/// </summary>
		public static void picklefyNearbyTextures(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Picklefy Textures");
			Vector3 pos = Vector3.zero;
			pos = safeRandomizedPositionFlex(target, 1f, 5f, 0);

			//global radius bc ship replacements
			Plugin.rpcCalls.picklefyClientRpc(pos);
		}

		/// <summary>
		/// Add 10% of team money plus 5
		/// </summary>
		public static void freeMoney()
		{
			Terminal term = UnityEngine.Object.FindObjectOfType<Terminal>();
			int num = term.groupCredits;
			// The new total is the current credits plus 10% plus 5, truncated: 300 → 335, and 7 →
			// 12.7 → 12. Clients receive the absolute value, computed from the Terminal found
			// here.
			Plugin.rpcCalls.setCreditsClientRpc((int)(num + num * .10f + 5));




		}

		/// <summary>
		/// big boy
		/// </summary>
		public static void bigBoi(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: big boi");

			GameObject pl = entropyBlaster.nearestPlayerToCoord(target.transform.position);
			PlayerControllerB pc = pl.GetComponent<PlayerControllerB>();


			Plugin.rpcCalls.expandClientRpc(pc.NetworkObjectId);




		}


        public static void completelyRandomSound(GameObject target, bool targetIsPlayer)
        {
			
			Vector3 pos = Vector3.zero;
			if (targetIsPlayer)
			{
				pos = safeRandomizedPositionFlex(target, 0, 2, 0);
			}
			else
			{
				pos = target.transform.position;
			}
			UnityEngine.Debug.Log($"Lethal Chaos: random sound:::");
            GameObject pl = entropyBlaster.nearestPlayerToCoord(target.transform.position);

            // Draws from every AudioClip loaded in memory and sends only the clip's name, played
            // at the nearest player's position.
            AudioClip[] clips = UnityEngine.Resources.FindObjectsOfTypeAll<AudioClip>();
			AudioClip clip = clips[EntropyEngine.rnd.Next(0, clips.Length)];
			if (clip)
			{
				Plugin.rpcCalls.completelyRandomSoundClientRpc(clip.name, pl.transform.position);
			}


        }

		public static Quaternion randomDownToSideRotationFull()
		{
			// angle is the tilt away from straight down (0–90°), and angleAround is the heading
			// around the vertical (0–360°).
			float angle = UnityEngine.Random.Range(0f, 90f);
			float angleAround = UnityEngine.Random.Range(0f, 360f);

			// These are spherical coordinates on the lower hemisphere. Angle 0 gives (0, −1, 0),
			// straight down; angle 90 with heading 0 gives (1, 0, 0), level along x.
			float x = Mathf.Sin(angle * Mathf.Deg2Rad) * Mathf.Cos(angleAround * Mathf.Deg2Rad);
			float y = -Mathf.Cos(angle * Mathf.Deg2Rad);
			float z = Mathf.Sin(angle * Mathf.Deg2Rad) * Mathf.Sin(angleAround * Mathf.Deg2Rad);

			Vector3 randomDirection = new Vector3(x, y, z);

			Quaternion rotationToLookDown = Quaternion.LookRotation(randomDirection.normalized, Vector3.up);

			// Choose random rotation around the chosen direction
			float randomRotation = UnityEngine.Random.Range(0f, 360f);
			// Spinning about the direction itself keeps the forward axis unchanged and randomizes
			// only the roll.
			Quaternion rotationAroundLocalX = Quaternion.AngleAxis(randomRotation, randomDirection.normalized);

			return rotationAroundLocalX * rotationToLookDown;
		}



		private async static void fireMissileSilo(GameObject target, bool targetIsPlayer)
		{
			UnityEngine.Debug.Log("Lethal Chaos: Missile Silo");
			int delay = 400;
			// Next(1, 15) fires 1 to 14 missiles, 400 ms apart.
			int amount = EntropyEngine.rnd.Next(1, 15);
			Vector3 position = Vector3.zero;
			if (targetIsPlayer)
				position = safeRandomizedPositionFlex(target, 0, 2, 0);
			else
			{
				position = target.transform.position;
			}
			if (targetIsPlayer)
			{
				// Player-targeted salvos start 13–33 m above a point 0–2 m from the player; other
				// salvos start 0–25 m above the target.
				position.y += 13f + (float)EntropyEngine.rnd.NextDouble() * 20f;
			}
			else
			{
				position.y += (float)EntropyEngine.rnd.NextDouble() * 25f;
			}

			for (int i = 0; i < amount; i++)
			{
				// Every missile leaves from the same start point, each with its own downward or
				// sideways rotation.
				Plugin.rpcCalls.makeMissileClientRpc(position, randomDownToSideRotationFull());
				await Task.Delay(delay);

			}
		}

		public static void triggerMostInteractables(GameObject target, bool targetIsPlayer)
		{
			// Only active InteractTrigger components are found, and each chosen one is interacted
			// with as if by the target's transform.
			InteractTrigger[] triggers = UnityEngine.Object.FindObjectsOfType<InteractTrigger>();

			foreach (InteractTrigger trigger in triggers)
			{
				if (EntropyEngine.rnd.NextDouble() > 0.5f)
				{
					trigger.Interact(target.transform);
				}
			}
		}

		public static void randomToggleWeather()
		{
			UnityEngine.Debug.Log("Lethal Chaos: random toggle weather");
			GameObject weatherobj = GameObject.Find("TimeAndWeather");
			TimeOfDay tod = weatherobj.GetComponent<TimeOfDay>();


			List<GameObject> mainObjs = new List<GameObject>();
			foreach (Transform obj in weatherobj.transform)
			{
				GameObject go = obj.gameObject;
				UnityEngine.Debug.Log("Child: " + go.name);
				// Direct children of TimeAndWeather are candidates unless their lower-case name
				// contains meteor or time. At least one must remain, or the index below is out of
				// range.
				if (!go.name.ToLower().Contains("meteor") && !go.name.ToLower().Contains("time"))
				{
					mainObjs.Add(go);
				}
			}

			GameObject enabledObj = mainObjs[EntropyEngine.rnd.Next(0, mainObjs.Count)];

			if (enabledObj)
			{
				// Only the chosen child's name is sent, and clients toggle that object.
				Plugin.rpcCalls.toggleWeatherClientRpc(enabledObj.name);
			}
		}

		public static void pufferCloud(GameObject target, bool targetIsPlayer)
		{

			Vector3 pos = Vector3.zero;
			// Uses a 0–26 m ring in any area and skips the event when no spot is found.
			pos = safeRandomizedPositionFlex(target, 0, 26, 0);
			if (pos == Vector3.zero)
			{
				return;
			}
			else
			{
				Plugin.rpcCalls.pufferClientRpc(pos);
			}
		}
		public static void shipStreeeeeeeetch()
		{
			UnityEngine.Debug.Log("Lethal Chaos: ship streeeeeeeeeeeetch");


			GameObject ship = GameObject.Find("HangarShip");
			if (ship)
			{
				// axis is 0, 1 or 2, and length is 100–59,999, since Next's upper bounds are
				// exclusive; both are sent to clients as they are.
				int axis = EntropyEngine.rnd.Next(0, 3);
				int length = EntropyEngine.rnd.Next(100, 60000);
				Plugin.rpcCalls.shipStretchClientRpc(axis, length);
			}
			else
			{
				Debug.LogError("Lethal Chaos: Can't find ship to stretch!");
			}
		}

		public static System.Random r = new System.Random();
		/// <summary>
		/// Shared parent for the hazard, turret and mine clones, created as an empty GameObject
		/// when the class is first initialized.
		/// </summary>
		public static Transform btransform = new GameObject().transform;
	}
}
