/*
 * Maps an OpenXML inner shadow to an importer shadow, choosing its preset from the direction angle
 * by snapping it to the nearest 45-degree compass sector.
 */
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml;

namespace ElbeLia.Import.PowerPoint.Shapes;

internal sealed class InnerShadowImport(global::DocumentFormat.OpenXml.Drawing.InnerShadow innerShadow) : ShadowImport(innerShadow)
{
    protected override ShadowType Type { get; } = ShadowType.Inner;

    /// <summary>Gets the shadow direction in degrees.</summary>
    public float Direction { get; } = OpenXmlTypes.DegreesFromAngle(innerShadow.Direction).GetValueOrDefault();

    /// <inheritdoc />
    public override ShadowPreset Preset =>
        Direction switch
        {
            >= 0 and < 22.5f => ShadowPreset.OffsetBottom,
            >= 337.5f and < 360f => ShadowPreset.OffsetBottom,
            >= 22.5f and < 67.5f => ShadowPreset.OffsetDiagonalBottomRight,
            >= 67.5f and < 112.5f => ShadowPreset.OffsetRight,
            >= 112.5f and < 157.5f => ShadowPreset.OffsetDiagonalTopRight,
            >= 157.5f and < 202.5f => ShadowPreset.OffsetTop,
            >= 202.5f and < 247.5f => ShadowPreset.OffsetDiagonalTopLeft,
            >= 247.5f and < 292.5f => ShadowPreset.OffsetLeft,
            >= 292.5f and < 337.5f => ShadowPreset.OffsetDiagonalBottomLeft,
            _ => ShadowPreset.OffsetBottom
        };

    /// <inheritdoc />
    public override bool IsNone => false;
}
