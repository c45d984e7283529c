/*
 * Tracks objects spawned by the mod in two static lists and destroys them through two game hooks,
 * each after the original method runs. destroyOnLeave is emptied whenever end-of-round props are
 * despawned. destroyOnFail is emptied only when ReviveDeadPlayers runs with allPlayersDead set.
 * Both hooks also reset Accumulators.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LethalChaos.EntropySystem.Util
{

    class EntityDestructionManager
    {
        public static List<GameObject> destroyOnLeave = new List<GameObject>();
        public static List<GameObject> destroyOnFail = new List<GameObject>();

        public EntityDestructionManager()
        {
            Debug.Log("Lethal Chaos: Invoked Entity Destruction Manager");

            On.StartOfRound.ReviveDeadPlayers += delegate (On.StartOfRound.orig_ReviveDeadPlayers orig,
                StartOfRound self)
            {
                orig.Invoke(self);
                Debug.Log("Lethal Chaos: Destroying Spawned Items (ReviveDeadPlayers)");
                if (StartOfRound.Instance.allPlayersDead) { 
                    for (int i = 0; i < destroyOnFail.Count; i++)
                    {
                        Object.Destroy(destroyOnFail[i]);
                    }
                    // Clearing after destruction drops the destroyed references; on a survived
                    // round the list is left as is, so its objects carry over.
                    destroyOnFail.Clear();
                }
                Accumulators.resetMults();
            };

            On.RoundManager.DespawnPropsAtEndOfRound += delegate (On.RoundManager.orig_DespawnPropsAtEndOfRound orig,
                RoundManager self, bool despawnAllItems)
            {
                orig.Invoke(self, despawnAllItems);
                Debug.Log("Lethal Chaos: Destroying Spawned Objects (LoadNewLevel)");
                for (int i = 0; i < destroyOnLeave.Count; i++)
                {
                    Object.Destroy(destroyOnLeave[i]);
                }
                destroyOnLeave.Clear();
                Accumulators.resetMults();
            };
        }
    }
}
