using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Represents a theme color, which can either be a hex color value or a reference to a theme color type.
/// </summary>
[Description("Represents a theme color, which can either be a hex color value or a reference to a theme color type.")]
internal sealed class ThemeColorModel
{
    /// <summary>
    /// Gets or sets the hex color value.
    /// </summary>
    [Description("The color value of the theme color. Do not set this when setting ThemeColorType.")]
    public string? Color { get; init; }


    /// <summary>
    /// Gets or sets the theme color type this references, if it references a theme color.
    /// </summary>
    [Description("The theme color type, if this uses a theme color. Don't set when setting Color.")]
    public ThemeColorType? ThemeColorType { get; init; }

    public ThemeColorModel()
    {
    }

    /// <summary>
    /// Stores both the resolved hex color for this drawing theme and the theme slot it came from.
    /// </summary>
    public ThemeColorModel(ThemeColor themeColor, DrawingTheme drawingTheme)
    {
        Color = themeColor.ToColor(drawingTheme).ToHtml();
        ThemeColorType = themeColor.ThemeColorType;
    }
}
