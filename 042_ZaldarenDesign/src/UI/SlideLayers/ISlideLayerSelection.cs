/*
 * Multi-selection of time managers that raises SelectionChanged with the selected set.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline.Interfaces.Model;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.UI.SlideLayers
{
    public interface ISlideLayerSelection : IMultiSelection<ITimeManager>
    {
        event EventHandler<EventArgs<IEnumerable<ITimeManager>>> SelectionChanged;
    }
}
