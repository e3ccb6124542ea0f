using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Design.UI.SlideLayers
{
    /// <summary>
    /// The slide layers (time managers) selected in the slide layers panel. Select replaces the
    /// selection, raises SelectionChanged and sends the SelectionChanged message to the
    /// application's observers.
    /// </summary>
    public sealed class SlideLayerSelection : ISlideLayerSelection
    {
        private IReadOnlyList<ITimeManager> selected = Array.Empty<ITimeManager>();

        public event EventHandler<EventArgs<IEnumerable<ITimeManager>>> SelectionChanged;

        public IEnumerable<ITimeManager> Selected => selected;

        public void Select(IEnumerable<ITimeManager> newSelection)
        {
            var oldSelection = selected;
            selected = (newSelection ?? Enumerable.Empty<ITimeManager>()).ToList();
            SelectionChanged?.Invoke(this, new EventArgs<IEnumerable<ITimeManager>>(selected));
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.SelectionChanged(oldSelection, selected));
        }

        public static class Messages
        {
            /// <summary>The layer selection changed from OldSelection to NewSelection.</summary>
            public sealed class SelectionChanged
            {
                public IEnumerable<ITimeManager> OldSelection { get; }

                public IEnumerable<ITimeManager> NewSelection { get; }

                public SelectionChanged(IEnumerable<ITimeManager> oldSelection, IEnumerable<ITimeManager> newSelection)
                {
                    OldSelection = oldSelection;
                    NewSelection = newSelection;
                }
            }
        }
    }
}
