/*
 * Supplies a generated theme colors model, which must appear in the JSON, and an optional name
 * that separates editing an existing set from creating a new one.
 */
using ElbeLia.AI.Chat.ProjectModel;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class UpdateThemeColorsArgs
{
    [JsonRequired]
    [Description("The theme colors to generate.")]
    public ThemeColorsModel ThemeColors { get; set; }

    [Description("The Name of the existing theme colors to modify. Leave this empty when creating new theme colors.")]
    public string EditThemeName { get; set; }
}
