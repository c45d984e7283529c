/*
 * Shared static multipliers start at 1 and an outcome counter at 0. resetMults restores these
 * values and is called from EntityDestructionManager's end-of-round and revive hooks.
 */
using Unity.Netcode;
using UnityEngine;
using TelvoNor;

namespace LethalChaos.EntropySystem.Util
{
    public class Accumulators
    {
        public static float itemGetMult = 1f;
        public static float enemySpawnMult = 1f;
        public static float lightningSafetyMult = 1f;
        public static float explosionSafetyMult = 1f;

        public static int outcomeCounter = 0;

        public static void resetMults()
        {
            itemGetMult = 1f;
            enemySpawnMult = 1f;
            lightningSafetyMult = 1f;
            explosionSafetyMult = 1f;
            outcomeCounter = 0;
        }
    }
}
