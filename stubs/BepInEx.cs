// Stand-in for BepInEx: the plug-in base class, its attribute, a log source writing to the console,
// and a ConfigFile that reads and writes a real .cfg file (sections, "key = value" lines).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }
        public BepInPlugin(string guid, string name, string version) { GUID = guid; Name = name; Version = version; }
    }

    public static class Paths
    {
        /// <summary>The folder of plug-in settings; the loader sets it.</summary>
        public static string ConfigPath = "BepInEx/config";
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        public ConfigFile Config { get; }
        protected ManualLogSource Logger { get; }

        protected BaseUnityPlugin()
        {
            var info = GetType().GetCustomAttribute<BepInPlugin>();
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, info.GUID + ".cfg"));
            Logger = new ManualLogSource(info.Name);
        }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public string SourceName { get; }
        public ManualLogSource(string sourceName) { SourceName = sourceName; }
        /// <summary>
        /// Writes straight to StandIn.Frames.Output, unlike BepInEx, whose log sources pass each
        /// message to the registered log listeners.
        /// </summary>
        public void LogInfo(object data) => StandIn.Frames.Output($"[Info   :{SourceName}] {data}");
    }
}

namespace BepInEx.Configuration
{
    public sealed class ConfigDefinition : IEquatable<ConfigDefinition>
    {
        public string Section { get; }
        public string Key { get; }
        public ConfigDefinition(string section, string key) { Section = section; Key = key; }
        public bool Equals(ConfigDefinition o) => o != null && o.Section == Section && o.Key == Key;
        public override bool Equals(object o) => Equals(o as ConfigDefinition);
        public override int GetHashCode() => (Section, Key).GetHashCode();
    }

    public abstract class ConfigEntryBase
    {
        public ConfigFile ConfigFile { get; }
        public ConfigDefinition Definition { get; }
        public string Description { get; }
        public abstract object BoxedValue { get; }
        public abstract object DefaultValue { get; }

        protected ConfigEntryBase(ConfigFile file, ConfigDefinition definition, string description)
        {
            ConfigFile = file; Definition = definition; Description = description;
        }

        /// <summary>
        /// Uses Convert.ToString, so a bool is written as True or False, while BepInEx converts
        /// values with its TOML type converter and writes true or false.
        /// </summary>
        public string GetSerializedValue() => Convert.ToString(BoxedValue, CultureInfo.InvariantCulture);
        public abstract void SetSerializedValue(string value);
    }

    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        T value;
        readonly T defaultValue;

        internal ConfigEntry(ConfigFile file, ConfigDefinition definition, T defaultValue, string description)
            : base(file, definition, description) { value = this.defaultValue = defaultValue; }

        public T Value
        {
            get => value;
            // Saves the file on every set, even to the same value, and raises no SettingChanged
            // event; BepInEx skips an unchanged value and saves only when SaveOnConfigSet is on.
            set { this.value = value; ConfigFile.Save(); }
        }
        public override object BoxedValue => value;
        public override object DefaultValue => defaultValue;

        public override void SetSerializedValue(string text)
        {
            // Parses with Convert.ChangeType and catches only FormatException, while BepInEx uses
            // its TOML converter and logs a warning for any failure.
            try { Value = (T)Convert.ChangeType(text.Trim(), typeof(T), CultureInfo.InvariantCulture); }
            catch (FormatException) { Debug.LogWarning($"Config value of setting \"{Definition.Key}\" could not be parsed and will be ignored: {text}"); }
        }
    }

    public class ConfigFile
    {
        public string ConfigFilePath { get; }
        readonly Dictionary<ConfigDefinition, ConfigEntryBase> entries = new Dictionary<ConfigDefinition, ConfigEntryBase>();
        readonly Dictionary<ConfigDefinition, string> orphans = new Dictionary<ConfigDefinition, string>();

        public ConfigFile(string configPath)
        {
            ConfigFilePath = configPath;
            if (!File.Exists(configPath)) return;
            string section = "";
            foreach (var raw in File.ReadAllLines(configPath))
            {
                var line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]")) section = line.Substring(1, line.Length - 2);
                else if (!line.StartsWith("#") && line.IndexOf('=') is int eq && eq > 0)
                    orphans[new ConfigDefinition(section, line.Substring(0, eq).Trim())] = line.Substring(eq + 1).Trim();
            }
        }

        public ConfigEntryBase this[ConfigDefinition key] => entries[key];
        public ConfigEntryBase this[string section, string key] => entries[new ConfigDefinition(section, key)];

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var def = new ConfigDefinition(section, key);
            if (entries.TryGetValue(def, out var found)) return (ConfigEntry<T>)found;
            var entry = new ConfigEntry<T>(this, def, defaultValue, description);
            entries[def] = entry;
            if (orphans.TryGetValue(def, out var saved)) { orphans.Remove(def); entry.SetSerializedValue(saved); }
            Save();
            return entry;
        }

        public void Save()
        {
            var dir = Path.GetDirectoryName(ConfigFilePath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            using (var w = new StreamWriter(ConfigFilePath))
                foreach (var section in entries.Values.GroupBy(e => e.Definition.Section).OrderBy(g => g.Key))
                {
                    w.WriteLine($"[{section.Key}]");
                    w.WriteLine();
                    foreach (var e in section)
                    {
                        w.WriteLine("## " + e.Description.Replace("\n", "\n## "));
                        w.WriteLine($"# Setting type: {e.BoxedValue?.GetType().Name ?? "String"}");
                        w.WriteLine("# Default value: " + Convert.ToString(e.DefaultValue, CultureInfo.InvariantCulture));
                        w.WriteLine($"{e.Definition.Key} = {e.GetSerializedValue()}");
                        w.WriteLine();
                    }
                }
        }
    }
}
