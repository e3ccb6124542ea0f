/*
 * Immutable set of six HTML color strings for a marker's icon, background and panel; the media
 * accent and panel button colors are optional and stay null when not given.
 */
namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

internal sealed class ThreeSixtyDegreeMediaMarkerColors
{
    internal string MarkerIconColorHtml { get; }

    internal string MarkerBackgroundColorHtml { get; }

    internal string PanelFillColorHtml { get; }

    internal string PanelTextColorHtml { get; }

    internal string MediaAccentColorHtml { get; }

    internal string PanelButtonColorHtml { get; }

    /// <summary>
    /// No value is checked or parsed; each string is stored exactly as passed.
    /// </summary>
    internal ThreeSixtyDegreeMediaMarkerColors(
        string markerIconColorHtml,
        string markerBackgroundColorHtml,
        string panelFillColorHtml,
        string panelTextColorHtml,
        string mediaAccentColorHtml = null,
        string panelButtonColorHtml = null)
    {
        MarkerIconColorHtml = markerIconColorHtml;
        MarkerBackgroundColorHtml = markerBackgroundColorHtml;
        PanelFillColorHtml = panelFillColorHtml;
        PanelTextColorHtml = panelTextColorHtml;
        MediaAccentColorHtml = mediaAccentColorHtml;
        PanelButtonColorHtml = panelButtonColorHtml;
    }
}
