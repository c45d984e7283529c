/*
 * Plugin identity constants: GUID, display name and version string.
 */
namespace LethalChaos;
public static class PluginInfo
{
    public const string PLUGIN_GUID     = "LethalChaos";
    public const string PLUGIN_NAME     = "LethalChaos";
    public const string PLUGIN_VERSION  = "1.0.0";
}
