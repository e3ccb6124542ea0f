/*
 * Records where a contrast check found its background: shape, span highlight, control paint,
 * checked button, underlying shape, slide or layer, or Unknown.
 */
namespace Zaldaren.Design.Accessibility.ColorContrast;

internal enum ContrastBackgroundProvenance
{
    Unknown,
    ShapeAppearance,
    SpanHighlight,
    ControlPaint,
    CheckedButtonAppearance,
    InheritedOrUnderlyingShape,
    SlideOrLayer
}
