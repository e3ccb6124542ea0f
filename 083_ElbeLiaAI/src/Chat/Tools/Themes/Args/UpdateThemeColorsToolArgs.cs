/*
 * Arguments for creating or editing theme colours. A non-empty EditThemeName switches the tool to
 * edit mode, which falls back to creation when no theme matches.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools.Themes.Args;

internal sealed class UpdateThemeColorsToolArgs
{
    [JsonRequired]
    [Description("The theme colors to generate.")]
    public ThemeColorsModel ThemeColors { get; set; }

    [Description("The Name of the existing theme colors to modify. Leave this empty when creating new theme colors.")]
    public string EditThemeName { get; set; }
}
