/*
 * Attaches MonoMod hooks to enemy and hazard methods so that each time one runs, a named event is
 * queued on the host returned by EntropyEngine.getMoonHost(), along with where it happened. Each
 * handler copies a position into a short-lived GameObject, passes that object to queueHook with
 * the event name, and then destroys it. Most handlers call the game's original method first, so
 * the event follows the game's own effects. Each subscription sits in its own try block, so one
 * that fails to attach is logged and the others still attach.
 */
using System;
using UnityEngine;

namespace TelvoNor 
{
    public class EnemyHooks
    {
        /// <summary>
        /// Hooks are attached as a side effect of construction, and += on these events stacks.
        /// Building a second instance therefore attaches every handler again, and each event would
        /// then be queued twice.
        /// </summary>
        public EnemyHooks() 
        {
            Debug.Log("Lethal Chaos: Hooking Enemy Interactions...");

            try
            {
                // The event is queued only when destroy is false. The position is read from
                // serverPosition before orig runs, so it is where the enemy stood as the kill
                // began.
                On.EnemyAI.KillEnemy += (orig, self, destroy) => {
                    if(!destroy)
                    {
                        GameObject gameObject = new GameObject();
                        gameObject.transform.position = self.serverPosition;
                        orig(self, destroy);
                        EntropyEngine.getMoonHost().queueHook("KillEnemy", gameObject, true, true);
                        // Unity defers Object.Destroy to the end of the current frame, so the
                        // marker object is still alive while queueHook runs and for the rest of
                        // this frame.
                        UnityEngine.Object.Destroy(gameObject);
                    }
                    else
                    {
                        orig(self, destroy);
                    }
                };
            }
            catch (Exception e)
            {
                // Only failures while attaching the hook are caught here. Exceptions thrown later
                // inside the handler, when the game calls it, are not caught by this block.
                Debug.LogError(e);
            }

            try
            {
                // orig is invoked first, so the event is queued after the hit has been applied.
                // The handlers below follow the same ordering.
                On.EnemyAI.HitEnemy += (orig, self, force, playerWhoHit, playHitSFX, hitID) => {
                    orig(self, force, playerWhoHit, playHitSFX, hitID);
                    GameObject gameObject = new GameObject();
                    gameObject.transform.position = self.serverPosition;
                    EntropyEngine.getMoonHost().queueHook("HitEnemy", gameObject, true, true);
                    UnityEngine.Object.Destroy(gameObject);
                };
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            try
            {
                On.MouthDogAI.SearchForPreviouslyHeardSound += (orig, self) => {
                    orig(self);
                    GameObject gameObject = new GameObject();
                    gameObject.transform.position = self.serverPosition;
                    EntropyEngine.getMoonHost().queueHook("DogInvestigate", gameObject, true, true);
                    UnityEngine.Object.Destroy(gameObject);
                };
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            try
            {
                // This is queued on every call whatever fullyEnrage is, so partial and full
                // enrages produce the same DogRage event.
                On.MouthDogAI.EnrageDogOnLocalClient += (orig, self, targetPosition, distanceToNoise, approximatePosition, fullyEnrage) => {
                    orig(self, targetPosition, distanceToNoise, approximatePosition, fullyEnrage);
                    GameObject gameObject = new GameObject();
                    gameObject.transform.position = self.serverPosition;
                    EntropyEngine.getMoonHost().queueHook("DogRage", gameObject, true, true);
                    UnityEngine.Object.Destroy(gameObject);
                };
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            try
            {
                On.ForestGiantAI.GrabPlayerServerRpc += (orig, self, playerId) => {
                    orig(self, playerId);
                    GameObject gameObject = new GameObject();
                    // The giant handlers and the later hazard handlers take transform.position
                    // rather than serverPosition.
                    gameObject.transform.position = self.transform.position;
                    EntropyEngine.getMoonHost().queueHook("GiantGrab", gameObject, true, true);
                    UnityEngine.Object.Destroy(gameObject);
                };
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            try
            {
                On.ForestGiantAI.BeginEatPlayer += (orig, self, playerBeingEaten, enemyPosition, enemyYRot) => {
                    orig(self, playerBeingEaten, enemyPosition, enemyYRot);
                    GameObject gameObject = new GameObject();
                    gameObject.transform.position = self.transform.position;
                    EntropyEngine.getMoonHost().queueHook("GiantEat", gameObject, true, true);
                    UnityEngine.Object.Destroy(gameObject);
                };
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            try
            {
                // This fires for every drop, whether or not droppingInNest is set.
                On.HoarderBugAI.DropItem += (orig, self, item, targetFloorPosition, droppingInNest) => {
                    orig(self, item, targetFloorPosition, droppingInNest);
                    GameObject gameObject = new GameObject();
                    gameObject.transform.position = self.transform.position;
                    EntropyEngine.getMoonHost().queueHook("BugDrop", gameObject, true, true);
                    UnityEngine.Object.Destroy(gameObject);
                };
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            try
            {
                On.RedLocustBees.BeesZap += (orig, self) => {
                    orig(self);
                    GameObject gameObject = new GameObject();
                    gameObject.transform.position = self.transform.position;
                    EntropyEngine.getMoonHost().queueHook("BeeZap", gameObject, true, true);
                    UnityEngine.Object.Destroy(gameObject);
                };
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            try
            {
                // bugsLeave returns a value, so the handler queues first inside its own try block,
                // logs any failure, and then returns orig(self). A failure in queueHook therefore
                // cannot stop the original from running.
                On.DocileLocustBeesAI.bugsLeave += (orig, self) => {
                    try
                    {
                        GameObject gameObject = new GameObject();
                        gameObject.transform.position = self.transform.position;
                        EntropyEngine.getMoonHost().queueHook("LocustLeave", gameObject, true, true);
                        UnityEngine.Object.Destroy(gameObject);
                    }
                    catch (Exception ex)
                    {
                        UnityEngine.Debug.LogException(ex);
                    }
                    return orig(self);
                };
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            try
            {
                On.Landmine.ExplodeMineServerRpc += (orig, self) => {
                    orig(self);
                    GameObject gameObject = new GameObject();
                    gameObject.transform.position = self.transform.position;
                    EntropyEngine.getMoonHost().queueHook("MineExplode", gameObject, true, true);
                    UnityEngine.Object.Destroy(gameObject);
                };
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            try
            {
                On.Turret.ToggleTurretEnabled += (orig, self, enabled) => {
                    orig(self, enabled);
                    // Only switching the turret on queues TurretOn. Disabling it runs orig and
                    // nothing else.
                    if(enabled)
                    {
                        GameObject gameObject = new GameObject();
                        gameObject.transform.position = self.transform.position;
                        EntropyEngine.getMoonHost().queueHook("TurretOn", gameObject, true, true);
                        UnityEngine.Object.Destroy(gameObject);
                    }
                };
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            try
            {
                // WebTrip is placed at the spider's position, not at the position of the player
                // who tripped the web.
                On.SandSpiderAI.PlayerTripWebServerRpc += (orig, self, trapID, playerNum) => {
                    orig(self, trapID, playerNum);
                    GameObject gameObject = new GameObject();
                    gameObject.transform.position = self.transform.position;
                    EntropyEngine.getMoonHost().queueHook("WebTrip", gameObject, true, true);
                    UnityEngine.Object.Destroy(gameObject);
                };
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
