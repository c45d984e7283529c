// Stand-in for LethalConfig, the in-game settings menu: items and buttons are kept in a list that a
// host can show and press (there is no menu to draw).
using System;
using System.Collections.Generic;
using BepInEx.Configuration;
using LethalConfig.ConfigItems;
using LethalConfig.ConfigItems.Options;

namespace LethalConfig
{
    public static class LethalConfigManager
    {
        public static readonly List<BaseConfigItem> Items = new List<BaseConfigItem>();
        public static void AddConfigItem(BaseConfigItem item) => Items.Add(item);
    }
}

namespace LethalConfig.ConfigItems.Options
{
    public class BaseOptions
    {
        public bool RequiresRestart { get; set; } = true;
    }
    public class FloatSliderOptions : BaseOptions
    {
        public float Min { get; set; }
        public float Max { get; set; } = 1f;
    }
    public class FloatInputFieldOptions : BaseOptions { }
    public class BoolCheckBoxOptions : BaseOptions { }
    public class TextInputFieldOptions : BaseOptions { }
}

namespace LethalConfig.ConfigItems
{
    public abstract class BaseConfigItem
    {
        public string Section { get; }
        public string Name { get; }
        protected BaseConfigItem(string section, string name) { Section = section; Name = name; }
    }

    public abstract class BaseValueConfigItem<T> : BaseConfigItem
    {
        public ConfigEntry<T> Entry { get; }
        protected BaseValueConfigItem(ConfigEntry<T> entry) : base(entry.Definition.Section, entry.Definition.Key) { Entry = entry; }
    }

    public class FloatSliderConfigItem : BaseValueConfigItem<float>
    {
        public FloatSliderOptions Options { get; }
        public FloatSliderConfigItem(ConfigEntry<float> entry, FloatSliderOptions options) : base(entry) { Options = options; }
    }
    public class FloatInputFieldConfigItem : BaseValueConfigItem<float>
    {
        /// <summary>
        /// The options argument is dropped here, and the same happens in the bool and text items
        /// below. LethalConfig keeps an item's options, while here their settings, such as
        /// RequiresRestart, are not kept on the item; only FloatSliderConfigItem stores its
        /// options.
        /// </summary>
        public FloatInputFieldConfigItem(ConfigEntry<float> entry, FloatInputFieldOptions options) : base(entry) { }
    }
    public class BoolCheckBoxConfigItem : BaseValueConfigItem<bool>
    {
        public BoolCheckBoxConfigItem(ConfigEntry<bool> entry, BoolCheckBoxOptions options) : base(entry) { }
    }
    public class TextInputFieldConfigItem : BaseValueConfigItem<string>
    {
        public TextInputFieldConfigItem(ConfigEntry<string> entry, TextInputFieldOptions options) : base(entry) { }
    }

    public class GenericButtonConfigItem : BaseConfigItem
    {
        public string Description { get; }
        public string ButtonText { get; }
        readonly Action buttonAction;

        public GenericButtonConfigItem(string section, string name, string description, string buttonText, Action buttonAction) : base(section, name)
        {
            Description = description; ButtonText = buttonText; this.buttonAction = buttonAction;
        }

        public void Press() => buttonAction();
    }
}
