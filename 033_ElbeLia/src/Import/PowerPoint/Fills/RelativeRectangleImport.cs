using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Fills;

/// <summary>
/// A rectangle given as insets from each edge, in fractions of the size (a:tileRect, a:fillRect,
/// a:srcRect): 0.25 is a quarter in from that edge, a negative value reaches outside. An absent
/// element or attribute reads as 0.
/// </summary>
internal sealed class RelativeRectangleImport
{
    public RelativeRectangleImport(RelativeRectangleType relativeRectangle)
    {
        Left = relativeRectangle?.Left.FloatFromPowerPointPercentage() ?? 0f;
        Top = relativeRectangle?.Top.FloatFromPowerPointPercentage() ?? 0f;
        Right = relativeRectangle?.Right.FloatFromPowerPointPercentage() ?? 0f;
        Bottom = relativeRectangle?.Bottom.FloatFromPowerPointPercentage() ?? 0f;
    }

    public float Left { get; }
    public float Top { get; }
    public float Right { get; }
    public float Bottom { get; }

    /// <summary>
    /// True when any edge is inset into the picture (a crop), not only reaching outside it.
    /// </summary>
    public bool AnyAboveZero => Left > 0 || Top > 0 || Right > 0 || Bottom > 0;
}
