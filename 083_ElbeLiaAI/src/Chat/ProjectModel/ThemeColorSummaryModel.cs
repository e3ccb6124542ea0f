namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// A color theme as the theme fetch tool's summary gives it: its name and a few of its most
/// distinct colors, as color strings.
/// </summary>
internal sealed class ThemeColorSummaryModel
{
    public string? Name { get; set; }

    public string[] Colors { get; set; }
}
