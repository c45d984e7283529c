/*
 * Holds an empty internal PresetSystem class with a no-op constructor.
 */
namespace LethalChaos.EntropySystem.Util
{
    internal class PresetSystem
    {
        public PresetSystem() {}
    }
}
