/*
 * Slider-based editor in which a click on the track both jumps there and starts a thumb drag, and
 * which notifies a TimeValueBlockEditorViewModel when keyboard focus leaves it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View.WpfEditors;

internal sealed partial class TimeEditor
{
    public TimeEditor()
    {
        InitializeComponent();
        // Registered with handledEventsToo set to true, so it still runs after the slider has
        // handled the press.
        Slider.AddHandler(PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(delegate (object sender, MouseButtonEventArgs e)
        {
            var track = Slider.Template.FindName("PART_Track", Slider) as Track;
            // Acts only on track clicks while IsMoveToPointEnabled is set; a press on the thumb
            // itself is left to the slider.
            if (!Slider.IsMoveToPointEnabled || track == null || track.Thumb == null || track.Thumb.IsMouseOver)
            {
                return;
            }
            track.Thumb.UpdateLayout();
            // A synthetic left-button press raised on the thumb lets the same mouse press carry on
            // as a drag.
            track.Thumb.RaiseEvent(new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left)
            {
                RoutedEvent = MouseLeftButtonDownEvent,
                Source = track.Thumb
            });
        }), true);
        Focus();
    }

    protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
    {
        if (!(bool)e.NewValue)
        {
            (DataContext as TimeValueBlockEditorViewModel)?.OnLostFocus();
        }

        base.OnIsKeyboardFocusWithinChanged(e);
    }
}
