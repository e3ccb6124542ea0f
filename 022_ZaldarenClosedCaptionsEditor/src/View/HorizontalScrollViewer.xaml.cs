/*
 * Horizontal scroll viewer that keeps its own record of the intended offset and separates
 * scrolling done with the mouse on the scrollbar from scrolling requested by code. Mouse-driven
 * changes update the record and raise UserScrolled, and ScrollTo updates it and raises
 * ApplicationScrolled. Any other offset change is pushed back to the recorded value. The Loaded
 * handler must run before the mouse and scroll handlers, because they read the track and thumb it
 * looks up.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Zaldaren.ClosedCaptionsEditor.EventArgs;
using Zaldaren.Wpf;

namespace Zaldaren.ClosedCaptionsEditor.View
{
    public partial class HorizontalScrollViewer
    {
        private const string HorizontalScrollbarElementName = "PART_HorizontalScrollBar";
        private FrameworkElement track;
        private FrameworkElement thumb;
        /// <summary>
        /// True from a mouse-down that starts over the thumb until the next mouse-up, so a thumb
        /// drag still counts as user scrolling after the pointer leaves the thumb.
        /// </summary>
        private bool isDraggingThumb;
        /// <summary>
        /// Last offset accepted from either the user or ScrollTo; OnScrollChanged compares the real
        /// offset against it.
        /// </summary>
        private double scrollValue;

        public event EventHandler<HorizontalScrollChangedEventArgs> UserScrolled;

        public event EventHandler<HorizontalScrollChangedEventArgs> ApplicationScrolled;

        public HorizontalScrollViewer()
        {
            InitializeComponent();
            HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
            VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
        }

        public void ScrollTo(double value)
        {
            // Delta is the previous value minus the new one, so a move from 100 to 40 reports 60.
            var delta = scrollValue - value;
            scrollValue = value;
            // The record changes at once but the real scroll is queued on the dispatcher, so the
            // ScrollChanged it causes already finds the offset equal to scrollValue and does
            // nothing more.
            Dispatcher.BeginInvoke(new Action(() => { ScrollToHorizontalOffset(value); }));
            NotifyApplicationScrolled(value, delta);
        }

        private void HorizontalScrollViewer_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Finds the horizontal scrollbar in the applied template, then its track and thumb
            // among the scrollbar's visual children.
            var scrollBar = Template.FindName(HorizontalScrollbarElementName, this) as ScrollBar;
            track = scrollBar.FindVisualChild<Track>();
            thumb = scrollBar.FindVisualChild<Thumb>();
        }

        private void HorizontalScrollViewer_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (thumb.IsMouseOver)
            {
                isDraggingThumb = true;
            }
        }

        private void HorizontalScrollViewer_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            isDraggingThumb = false;
        }

        private void HorizontalScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var leftMouseButtonDown = Mouse.LeftButton == MouseButtonState.Pressed;
            var userClickedOnTrack = leftMouseButtonDown && track.IsMouseOver && !thumb.IsMouseOver;
            var userClickedOnRepeatButton = leftMouseButtonDown && Mouse.DirectlyOver is RepeatButton;

            // Only three cases count as the user's own scroll: a thumb drag, a left-button press
            // on the track outside the thumb, or a left-button press directly on a scrollbar arrow
            // button.
            if (isDraggingThumb || userClickedOnTrack || userClickedOnRepeatButton)
            {
                scrollValue = e.HorizontalOffset;
                NotifyUserScrolled(e.HorizontalOffset, e.HorizontalChange);
            }
            else if (e.HorizontalOffset != scrollValue)
            {
                // Any other offset change is undone by scrolling back to the recorded value, which
                // also raises ApplicationScrolled.
                ScrollTo(scrollValue);
            }
        }

        private void NotifyUserScrolled(double value, double delta)
        {
            OnUserScrolled(new HorizontalScrollChangedEventArgs(value, delta));
        }

        private void OnUserScrolled(HorizontalScrollChangedEventArgs eventArgs)
        {
            UserScrolled?.Invoke(this, eventArgs);
        }

        private void NotifyApplicationScrolled(double value, double delta)
        {
            OnApplicationScrolled(new HorizontalScrollChangedEventArgs(value, delta));
        }

        private void OnApplicationScrolled(HorizontalScrollChangedEventArgs eventArgs)
        {
            ApplicationScrolled?.Invoke(this, eventArgs);
        }
    }
}
