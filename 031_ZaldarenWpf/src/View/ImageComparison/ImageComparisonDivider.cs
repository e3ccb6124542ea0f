/*
 * A draggable thumb that stores the divider position as a fraction, which binds two-way by
 * default. Each change is reported to UI Automation clients as a 0–100 percentage through its
 * custom automation peer.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;

namespace Zaldaren.Wpf.View.ImageComparison;

public sealed class ImageComparisonDivider : Thumb
{
    /// <summary>
    /// The default 0.5 puts the divider in the middle. This property does not clamp the value; the
    /// 0–100 range is checked only when automation sets it.
    /// </summary>
    public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
        nameof(Position), typeof(double), typeof(ImageComparisonDivider),
        new FrameworkPropertyMetadata(0.5, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnPositionChanged));

    public double Position
    {
        get => (double)GetValue(PositionProperty);
        set => SetValue(PositionProperty, value);
    }

    protected override AutomationPeer OnCreateAutomationPeer() => new ImageComparisonDividerAutomationPeer(this);

    private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Returns before creating a peer when no automation client listens for property changes.
        if (!AutomationPeer.ListenerExists(AutomationEvents.PropertyChanged))
        {
            return;
        }

        ImageComparisonDivider control = (ImageComparisonDivider)d;
        // If no peer exists yet, one is created so that the first change can still be reported.
        AutomationPeer? peer = UIElementAutomationPeer.FromElement(control) ??
                               UIElementAutomationPeer.CreatePeerForElement(control);
        peer?.RaisePropertyChangedEvent(RangeValuePatternIdentifiers.ValueProperty,
            ImageComparisonDividerAutomationPeer.ToPercent((double)e.OldValue),
            ImageComparisonDividerAutomationPeer.ToPercent((double)e.NewValue));
    }
}
