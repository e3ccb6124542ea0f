/*
 * Holds a presentation's theme color set as hex strings, copied one slot at a time from an
 * IThemeColors instance by the second constructor, while the source file name is kept for use in
 * code only.
 */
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

    /// <summary>
    /// Excluded from both the JSON output and the generated schema, so the file name never reaches
    /// the serialized snapshot but stays readable in code.
    /// </summary>
    [SchemaIgnore, JsonIgnore]
    public string? FileName { get; set; }

    /// <summary>
    /// Each color slot holds the string that GetColorString returns for ColorFormat.Hex; the
    /// parameterless constructor leaves every slot null.
    /// </summary>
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
    /// <summary>
    /// Filled from the source's Control1 slot, not from a slot named Control.
    /// </summary>
    public string? Control { get; set; }
    public string? Custom1 { get; set; }
    public string? Custom2 { get; set; }
    public string? Correct { get; set; }
    public string? Incorrect { get; set; }

    /// <summary>
    /// Creates an instance with every property null, to be filled through the setters.
    /// </summary>
    public ThemeColorsModel()
    {
        
    }

    /// <summary>
    /// Reads every slot of themeColors directly, so the argument must not be null; Name and
    /// FileName are copied as given, and each color slot is converted to a hex string.
    /// </summary>
    public ThemeColorsModel(IThemeColors themeColors)
    {
        Name = themeColors.Name;
        FileName = themeColors.Filename;
        Dark1 = themeColors.Dark1.GetColorString(ColorFormat.Hex);
        Light1 = themeColors.Light1.GetColorString(ColorFormat.Hex);
        Dark2 = themeColors.Dark2.GetColorString(ColorFormat.Hex);
        Light2 = themeColors.Light2.GetColorString(ColorFormat.Hex);
        Accent1 = themeColors.Accent1.GetColorString(ColorFormat.Hex);
        Accent2 = themeColors.Accent2.GetColorString(ColorFormat.Hex);
        Accent3 = themeColors.Accent3.GetColorString(ColorFormat.Hex);
        Accent4 = themeColors.Accent4.GetColorString(ColorFormat.Hex);
        Accent5 = themeColors.Accent5.GetColorString(ColorFormat.Hex);
        Accent6 = themeColors.Accent6.GetColorString(ColorFormat.Hex);
        Hyperlink = themeColors.Hyperlink.GetColorString(ColorFormat.Hex);
        FollowedHyperlink = themeColors.FollowedHyperlink.GetColorString(ColorFormat.Hex);
        Control = themeColors.Control1.GetColorString(ColorFormat.Hex);
        Custom1 = themeColors.Custom1.GetColorString(ColorFormat.Hex);
        Custom2 = themeColors.Custom2.GetColorString(ColorFormat.Hex);
        Correct = themeColors.Correct.GetColorString(ColorFormat.Hex);
        Incorrect = themeColors.Incorrect.GetColorString(ColorFormat.Hex);
    }
}
