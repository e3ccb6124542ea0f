/*
 * Exposes the track as the slider's one additional appearance; resetting to the default appearance
 * context deselects the track so formatting goes back to the thumb.
 */
using Zaldaren.Design;
using System.Collections.Generic;
namespace ElbeLia.Shapes.Controls;

public partial class SliderShape : IMultiAppearanceShape // Multi Appearance Shape
{
    IEnumerable<IAppearance> IMultiAppearanceShape.AdditionalAppearances
    {
        get
        {
            yield return TrackAppearance;
        }
    }

    void IMultiAppearanceShape.SetDefaultAppearanceContext()
    {
        IsTrackSelected = false;
    }
}
