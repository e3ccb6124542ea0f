/*
 * Names an existing set of theme colors and where to apply it. The name key must appear but may be
 * empty when nothing matches, and an omitted ApplyTo binds as the enum's zero value.
 */
using Zaldaren.Design.UI.Ribbon;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class SelectThemeColorsArgs
{
    [JsonRequired]
    [Description("Name of the existing theme colors that most closely matches the user's input; empty if no suitable match exists.")]
    public string SelectedThemeColorsName { get; set; }

    [Description("Enum indicating whether the theme colors should be applied to the selected slide, all slides, or just the slides that share the same master.")]
    public ThemeApplyTo ApplyTo { get; set; }
}
