/*
 * Draws time labels across the visible part of the timeline. SetDuration hands the ruler a
 * TimelineView, after which zoom changes, scroll changes and resizes all call RefreshRuler.
 * RefreshRuler rebuilds Ticks with one entry per fixed 60-unit step across the visible range. It
 * skips the rebuild when the range and zoom match the last build.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Zaldaren.ClosedCaptionsEditor.ViewModel;

namespace Zaldaren.ClosedCaptionsEditor.View
{
    /// <summary>
    /// Interaction logic for Ruler.xaml
    /// </summary>
    public partial class Ruler : INotifyPropertyChanged
    {
        /// <summary>
        /// Width of each tick, in the same position units as VisibleTimelineLeft and
        /// VisibleTimelineRight.
        /// </summary>
        private const double TickSize = 60d;

        public event PropertyChangedEventHandler? PropertyChanged;

        private List<Tick>? ticks;

        public List<Tick>? Ticks
        {
            get => ticks;
            set
            {
                ticks = value;
                OnPropertyChanged(nameof(Ticks));
            }
        }

        private TimelineView? timelineView;
        /// <summary>
        /// Visible range and zoom from the last rebuild, used to skip redundant refreshes; all
        /// three start at zero.
        /// </summary>
        private double lastLeft;
        private double lastRight;
        private int lastZoom;

        public Ruler()
        {
            InitializeComponent();
            Ticks = new();
        }

        internal void SetDuration(TimelineView layout)
        {
            this.timelineView = layout;
            this.timelineView.WhenZoomChanged.Subscribe((float _) => RefreshRuler());
            this.timelineView.WhenScrollChanged.Subscribe(scroll =>
            {
                RefreshRuler();
            });
            RefreshRuler();
        }

        private void RefreshRuler()
        {
            // Until SetDuration supplies a view, resizes do nothing.
            if (this.timelineView == null) return;

            var visibleRulerLeft = this.timelineView.VisibleTimelineLeft;
            var visibleRulerRight = this.timelineView.VisibleTimelineRight;

            if (visibleRulerLeft == this.lastLeft && visibleRulerRight == this.lastRight && this.lastZoom == this.timelineView.Zoom)
            {
                return;
            }

            var newTicks = new List<Tick>();
            // A range from 0 to 150 gives ticks at 0, 60 and 120, so the last tick may extend past
            // the right edge. The flag passed to Tick is false only for the first tick.
            for (double i = visibleRulerLeft; i < visibleRulerRight; i += TickSize)
            {
                var tick = new Tick(this.timelineView.PositionToTime(i), i != visibleRulerLeft)
                {
                    Width = TickSize
                };
                newTicks.Add(tick);
            }

            // Assigning a new list rather than changing the old one raises PropertyChanged, so the
            // bound items redraw.
            this.Ticks = newTicks;
            this.lastLeft = visibleRulerLeft;
            this.lastRight = visibleRulerRight;
            this.lastZoom = this.timelineView.Zoom;
        }

        private void Ruler_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            RefreshRuler();
        }

        private void OnPropertyChanged([CallerMemberName] string? propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
