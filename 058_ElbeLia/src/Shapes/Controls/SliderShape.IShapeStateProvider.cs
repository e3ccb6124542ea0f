/*
 * Adds OnSliderMoves, matched ignoring case, to the events the base shape supports.
 */
using System;
namespace ElbeLia.Shapes.Controls;

public partial class SliderShape // IShapeStateProvider
{
    public override bool SupportsEvent(string eventId)
    {
        return string.Compare(eventId, "OnSliderMoves", StringComparison.OrdinalIgnoreCase) == 0 || base.SupportsEvent(eventId);
    }
}
