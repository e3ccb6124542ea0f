using System.Collections.Generic;
namespace ElbeLia.FontUsage;

/// <summary>
/// A property path in the JSON of 360-degree media, together with the path of
/// the sibling variants list that holds further versions of the same text.
/// </summary>
internal sealed class TextElementPath
{
    /// <summary>
    /// Source is the marker kept in a report entry; several locations share the description marker
    /// and differ only in DisplaySource.
    /// </summary>
    public string Source { get; }

    public string DisplaySource { get; }

    public IReadOnlyList<string> PrimaryPath { get; }

    public IReadOnlyList<string> VariantsPath { get; }

    private TextElementPath(
        string source,
        string displaySource,
        IReadOnlyList<string> primaryPath,
        IReadOnlyList<string> variantsPath)
    {
        Source = source;
        DisplaySource = displaySource;
        PrimaryPath = primaryPath;
        VariantsPath = variantsPath;
    }

    private const string TitleJsonProperty = "title";
    private const string BodyJsonProperty = "body";
    private const string HotspotHintJsonProperty = "hotspotHint";
    private const string TooltipJsonProperty = "tooltip";
    private const string ButtonJsonProperty = "button";
    private const string PanelJsonProperty = "panel";
    private const string PropsJsonProperty = "props";
    private const string TitleVariantsJsonProperty = "titleVariants";
    private const string BodyVariantsJsonProperty = "bodyVariants";

    /// <summary>
    /// Formats a resource string with an empty argument and trims the result.
    /// </summary>
    private static string FormatDisplaySource(string format)
    {
        // The resource formats are expected to take one argument; an empty string fills it and
        // Trim drops the spacing left around it, so the label reads alone.
        return string.Format(format, string.Empty).Trim();
    }

    /// <summary>
    /// The title of the 360-degree media panel, with its sibling
    /// <c>titleVariants</c> array.
    /// </summary>
    public static TextElementPath Title { get; } = new(
        source: Properties.Resources.FontUsageSourceMarkerTitle,
        displaySource: Properties.Resources.FontUsageSourceMarkerTitle,
        primaryPath: new[] { PropsJsonProperty, PanelJsonProperty, TitleJsonProperty },
        variantsPath: new[] { PropsJsonProperty, PanelJsonProperty, TitleVariantsJsonProperty });

    /// <summary>
    /// The body text of the 360-degree media panel, with its sibling
    /// <c>bodyVariants</c> array.
    /// </summary>
    public static TextElementPath Body { get; } = new(
        source: Properties.Resources.FontUsageSourceMarkerDescription,
        displaySource: FormatDisplaySource(Zaldaren.Design.Properties.Resources.ThreeSixtyDegreeMediaMarkerBodyText),
        primaryPath: new[] { PropsJsonProperty, PanelJsonProperty, BodyJsonProperty },
        variantsPath: new[] { PropsJsonProperty, PanelJsonProperty, BodyVariantsJsonProperty });

    /// <summary>
    /// The body text of the panel button, with its sibling
    /// <c>bodyVariants</c> array.
    /// </summary>
    public static TextElementPath Button { get; } = new(
        source: Properties.Resources.FontUsageSourceMarkerDescription,
        displaySource: FormatDisplaySource(Zaldaren.Design.Properties.Resources.ThreeSixtyDegreeMediaButtonText),
        primaryPath: new[] { PropsJsonProperty, PanelJsonProperty, ButtonJsonProperty, BodyJsonProperty },
        variantsPath: new[] { PropsJsonProperty, PanelJsonProperty, ButtonJsonProperty, BodyVariantsJsonProperty });

    /// <summary>
    /// The body text of the hotspot hint, with its sibling
    /// <c>bodyVariants</c> array.
    /// </summary>
    public static TextElementPath HotspotHint { get; } = new(
        source: Properties.Resources.FontUsageSourceMarkerDescription,
        displaySource: FormatDisplaySource(Zaldaren.Design.Properties.Resources.ThreeSixtyDegreeMediaHotspotHintText),
        primaryPath: new[] { PropsJsonProperty, HotspotHintJsonProperty, BodyJsonProperty },
        variantsPath: new[] { PropsJsonProperty, HotspotHintJsonProperty, BodyVariantsJsonProperty });

    /// <summary>
    /// The body text of the tooltip, with its sibling
    /// <c>bodyVariants</c> array.
    /// </summary>
    public static TextElementPath Tooltip { get; } = new(
        source: Properties.Resources.FontUsageSourceMarkerDescription,
        displaySource: FormatDisplaySource(Zaldaren.Design.Properties.Resources.ThreeSixtyDegreeMediaTooltipText),
        primaryPath: new[] { PropsJsonProperty, TooltipJsonProperty, BodyJsonProperty },
        variantsPath: new[] { PropsJsonProperty, TooltipJsonProperty, BodyVariantsJsonProperty });
}
