/*
 * Immutable snapshot of one contrast measurement: the ratios, the text size, the colors, and which
 * properties a fix may change.
 */
using System.Drawing;
using Zaldaren.Text;

namespace Zaldaren.Design.Accessibility.ColorContrast;

internal sealed record ContrastFinding
{
    public double ContrastRatio { get; init; }
    public double RequiredContrastRatio { get; init; }
    public bool IsLargeText { get; init; }
    public bool IsBold { get; init; }
    public float FontSize { get; init; }
    public Color Foreground { get; init; }
    public Color SourceForeground { get; init; }
    public Color Background { get; init; }
    public Color SourceBackground { get; init; }
    public ContrastBackgroundProvenance BackgroundProvenance { get; init; }
    public ContrastEditCapability EditCapabilities { get; init; }
    public ISpan FailingSpan { get; init; }

    /// <summary>
    /// Each flag is tested on its own, so a single capability value can allow several kinds of edit
    /// at once.
    /// </summary>
    public bool CanEditForeground => EditCapabilities.HasFlag(ContrastEditCapability.Foreground);
    public bool CanEditBackground => EditCapabilities.HasFlag(ContrastEditCapability.Background);
    public bool CanEditFontSize => EditCapabilities.HasFlag(ContrastEditCapability.FontSize);
}
