using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.ProjectModel;

using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;

/// <summary>
/// Represents the theme colors for presentation
/// </summary>
[SchemaExclude]
[Description("Represents the theme colors for presentation.")]
internal sealed class ThemeColorsModel
{
    [Description("The name of the color theme.")]
    public string? Name { get; set; }

    [SchemaIgnore, JsonIgnore]
    public string? FileName { get; set; }

    public string? Dark1 { get; set; }
    public string? Light1 { get; set; }
    public string? Dark2 { get; set; }
    public string? Light2 { get; set; }
    public string? Accent1 { get; set; }
    public string? Accent2 { get; set; }
    public string? Accent3 { get; set; }
    public string? Accent4 { get; set; }
    public string? Accent5 { get; set; }
    public string? Accent6 { get; set; }
    public string? Hyperlink { get; set; }
    public string? FollowedHyperlink { get; set; }
    public string? Control { get; set; }
    public string? Custom1 { get; set; }
    public string? Custom2 { get; set; }
    public string? Correct { get; set; }
    public string? Incorrect { get; set; }

    public ThemeColorsModel()
    {
        
    }

    /// <summary>
    /// FileName is copied but marked JsonIgnore, so it stays on the server side only. The Control
    /// property is filled from Control1.
    /// </summary>
    public ThemeColorsModel(IThemeColors themeColors)
    {
        Name = themeColors.Name;
        FileName = themeColors.Filename;
        // Each slot is read as a color string in its given order, and the names match the
        // IThemeColors members, apart from Control.
        Dark1 = themeColors.Dark1.GetColorString();
        Light1 = themeColors.Light1.GetColorString();
        Dark2 = themeColors.Dark2.GetColorString();
        Light2 = themeColors.Light2.GetColorString();
        Accent1 = themeColors.Accent1.GetColorString();
        Accent2 = themeColors.Accent2.GetColorString();
        Accent3 = themeColors.Accent3.GetColorString();
        Accent4 = themeColors.Accent4.GetColorString();
        Accent5 = themeColors.Accent5.GetColorString();
        Accent6 = themeColors.Accent6.GetColorString();
        Hyperlink = themeColors.Hyperlink.GetColorString();
        FollowedHyperlink = themeColors.FollowedHyperlink.GetColorString();
        Control = themeColors.Control1.GetColorString();
        Custom1 = themeColors.Custom1.GetColorString();
        Custom2 = themeColors.Custom2.GetColorString();
        Correct = themeColors.Correct.GetColorString();
        Incorrect = themeColors.Incorrect.GetColorString();
    }
}
