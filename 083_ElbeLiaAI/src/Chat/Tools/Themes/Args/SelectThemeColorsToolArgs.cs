/*
 * Arguments for picking an existing theme colour set by exact name and choosing where it is
 * applied.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Zaldaren.Design.UI.Ribbon;

namespace ElbeLia.AI.Chat.Tools.Themes.Args;

internal sealed class SelectThemeColorsToolArgs
{
    /// <summary>
    /// JsonRequired makes the property mandatory in the JSON, though an empty value is still
    /// accepted.
    /// </summary>
    [JsonRequired]
    [Description("Name of the existing theme colors that most closely matches the user's input; empty if no suitable match exists.")]
    public string SelectedThemeColorsName { get; set; }

    [Description("Enum indicating whether the theme colors should be applied to the selected slide, all slides, or just the slides that share the same master.")]
    public ThemeApplyTo ApplyTo { get; set; }
}
