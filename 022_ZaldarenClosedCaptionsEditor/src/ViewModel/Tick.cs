/*
 * Represents one mark on a timeline ruler that can be shown or hidden and has a width. A tick
 * given a time value gets five child ticks, and setting its width divides that width evenly among
 * them. Child ticks are built without a value, so they never get children of their own. Property
 * changes are raised so a bound view can redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.ClosedCaptionsEditor.ViewModel
{
    public class Tick : NotifyPropertyChangedSource
    {
        private bool isVisible;
        private double width;

        public Tick(TimeSpan? value = null, bool isVisible = true)
        {
            Value = value;
            IsVisible = isVisible;
            if (HasSubTicks)
            {
                SubTicks = Enumerable.Range(0, 5).Select(i => new Tick()).ToList();
            }
        }

        public TimeSpan? Value { get; set; }

        public bool IsVisible
        {
            get => isVisible;
            set
            {
                isVisible = value;
                NotifyPropertyChanged();
            }
        }

        public double Width
        {
            get => width;
            set
            {
                width = value;
                NotifyPropertyChanged();
                // MarginLeft is derived from Width and has no setter, so its change has to be
                // raised here by hand.
                NotifyPropertyChanged("MarginLeft");
                if (HasSubTicks)
                {
                    foreach (var subTick in SubTicks)
                    {
                        // Example: a parent width of 100 gives each of the five children a width
                        // of 20.
                        subTick.Width = width / SubTicks.Count;
                    }
                }
            }
        }

        private List<Tick> subTicks;
        public List<Tick> SubTicks
        {
            get => subTicks;
            set
            {
                subTicks = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Example: a width of 50 gives -50, which shifts the tick left by its own width.
        /// </summary>
        public double MarginLeft => -Width;
        private bool HasSubTicks => Value != null;
    }
}
