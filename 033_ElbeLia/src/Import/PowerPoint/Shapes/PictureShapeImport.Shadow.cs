using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml;

namespace ElbeLia.Import.PowerPoint.Shapes;

/// <summary>
/// Maps the inner shadow's direction to presets in 45-degree sectors centred on multiples of 45,
/// e.g. 100° gives OuterRight. A missing direction becomes 0, and values outside 0–360 fall
/// through, so both give OuterBottom. IsNone is always false.
/// </summary>
internal sealed class InnerShadowImport(global::DocumentFormat.OpenXml.Drawing.InnerShadow innerShadow) : ShadowImport(innerShadow)
{
    /// <summary>
    /// Stays Inner even though the chosen presets have outer names.
    /// </summary>
    protected override ShadowType Type { get; } = ShadowType.Inner;

    /// <summary>Gets the shadow direction in degrees.</summary>
    public float Direction { get; } = OpenXmlTypes.DegreesFromAngle(innerShadow.Direction).GetValueOrDefault();

    /// <inheritdoc />
    public override ShadowPreset Preset =>
        Direction switch
        {
            >= 0 and < 22.5f => ShadowPreset.OuterBottom,
            >= 337.5f and < 360f => ShadowPreset.OuterBottom,
            >= 22.5f and < 67.5f => ShadowPreset.OuterLowerRight,
            >= 67.5f and < 112.5f => ShadowPreset.OuterRight,
            >= 112.5f and < 157.5f => ShadowPreset.OuterTopRight,
            >= 157.5f and < 202.5f => ShadowPreset.OuterTop,
            >= 202.5f and < 247.5f => ShadowPreset.OuterUpperLeft,
            >= 247.5f and < 292.5f => ShadowPreset.OuterLeft,
            >= 292.5f and < 337.5f => ShadowPreset.OuterLowerLeft,
            _ => ShadowPreset.OuterBottom
        };

    /// <inheritdoc />
    public override bool IsNone => false;
}
