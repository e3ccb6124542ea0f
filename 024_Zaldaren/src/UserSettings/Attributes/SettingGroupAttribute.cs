using System;

namespace Zaldaren.UserSettings.Attributes;

/// <summary>
/// Places a settings section, or one of its properties, in a group of the settings dialog.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
public sealed class SettingGroupAttribute : Attribute
{
    public SettingsGroup Group { get; set; }

    /// <summary>
    /// The settings section; when not set, the type name without "Settings" is used.
    /// </summary>
    public string? SectionPath { get; set; }
}
