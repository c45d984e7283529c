/*
 * Adds four Monster Spawner settings to the plug-in's config file and shows each in the
 * LethalConfig menu, along with a button that sends them to a server RPC. The name, the two
 * random-position options and the password are passed together with the local player's position
 * each time the button is pressed.
 */
using BepInEx.Configuration;
using LethalConfig;
using LethalConfig.ConfigItems;
using LethalConfig.ConfigItems.Options;

namespace LethalChaos.EntropySystem.MonsterSpawner
{
    /// <summary>
    /// The admin monster spawner's settings, in the plugin's own config file, and the menu button
    /// that asks the host to spawn the named monster at the local player's position.
    /// </summary>
    public static class MonsterSpawnerConfig
    {
        public static ConfigEntry<string> monsterName;
        public static ConfigEntry<bool> randomOutside;
        public static ConfigEntry<bool> randomInside;
        public static ConfigEntry<string> password;

        public static void Init(ConfigFile config)
        {
            monsterName = config.Bind("Monster Spawner", "Monster Name", "", "Name of the enemy to spawn.");
            randomOutside = config.Bind("Monster Spawner", "Random Outside Position", false, "Spawn at a random outside node instead of your position.");
            randomInside = config.Bind("Monster Spawner", "Random Inside Position", false, "Spawn at a random inside node instead of your position.");
            password = config.Bind("Monster Spawner", "Password", "", "The host's spawn password.");

            // Each option is marked as not needing a restart, so a changed value applies without
            // restarting the game.
            LethalConfigManager.AddConfigItem(new TextInputFieldConfigItem(monsterName, new TextInputFieldOptions { RequiresRestart = false }));
            LethalConfigManager.AddConfigItem(new BoolCheckBoxConfigItem(randomOutside, new BoolCheckBoxOptions { RequiresRestart = false }));
            LethalConfigManager.AddConfigItem(new BoolCheckBoxConfigItem(randomInside, new BoolCheckBoxOptions { RequiresRestart = false }));
            LethalConfigManager.AddConfigItem(new TextInputFieldConfigItem(password, new TextInputFieldOptions { RequiresRestart = false }));
            LethalConfigManager.AddConfigItem(new GenericButtonConfigItem("Monster Spawner", "Spawn monster", "Asks the host to spawn the named monster.", "Spawn", () =>
            {
                // The values are read when the button is pressed, not when Init runs; if rpcCalls
                // is null, nothing is sent.
                Plugin.rpcCalls?.spawnMonsterServerRpc(monsterName.Value, StartOfRound.Instance.localPlayerController.transform.position,
                    randomOutside.Value, randomInside.Value, password.Value);
            }));
        }
    }
}
