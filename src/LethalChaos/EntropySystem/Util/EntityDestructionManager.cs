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
                    for (int _ = 0; _ < destroyOnFail.Count; _++)
                    {
                        Object.Destroy(destroyOnFail[_]);
                    }
                    destroyOnFail.Clear();
                }
                Accumulators.resetMults();
            };

            On.RoundManager.DespawnPropsAtEndOfRound += delegate (On.RoundManager.orig_DespawnPropsAtEndOfRound orig,
                RoundManager self, bool despawnAllItems)
            {
                orig.Invoke(self, despawnAllItems);
                Debug.Log("Lethal Chaos: Destroying Spawned Objects (LoadNewLevel)");
                for (int _ = 0; _ < destroyOnLeave.Count; _++)
                {
                    Object.Destroy(destroyOnLeave[_]);
                }
                destroyOnLeave.Clear();
                Accumulators.resetMults();
            };
        }
    }
}
