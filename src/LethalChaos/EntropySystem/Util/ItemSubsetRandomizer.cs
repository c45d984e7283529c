using System;
using System.Collections.Generic;
using System.Linq;

namespace LethalChaos.EntropySystem.Util
{
    class ItemSubsetRandomizer
    {

        List<int> options;
        Random rnd;

        // seed the itempool of one of our private RNGs with a seed
        // this is down to keep item generation aligned between host and client
        public ItemSubsetRandomizer(List<SpawnableItemWithRarity> spawnables, int seed)
        {
            rnd = new Random(seed);

            options = new List<int>();

            int s = (int)Math.Floor(rnd.Next(0, spawnables.Count) * Math.Pow(rnd.NextDouble(), 6) + 1);

            for (int _ = 0; _ < s; _++)
            {
                options.Add(rnd.Next(0, spawnables.Count));
            }
        }

        public int provideItemID()
        {
            return options[rnd.Next(0, options.Count)];
        }


    }
}
