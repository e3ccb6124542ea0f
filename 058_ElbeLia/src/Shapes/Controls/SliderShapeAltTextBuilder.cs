/*
 * Supplies the slider's minimum and maximum as the range bounds, along with the slider's own range
 * description and separator strings, to the base range-value builder that composes the accessible
 * text.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

namespace ElbeLia.Shapes.Controls;

public sealed class SliderShapeAltTextBuilder(
    IAccessibleShape shape,
    IVariables projectVariables,
    ISlider slider)
    : RangeValueShapeAltTextBuilder(shape, projectVariables)
{
    protected override float RangeStartValue => slider.Minimum;

    protected override float RangeEndValue => slider.Maximum;

    protected override KnownPlayerString RangeDescription => KnownPlayerString.SliderRangeDescription;

    protected override KnownPlayerString RangeSeparator => KnownPlayerString.SliderRangeSeparator;
}
