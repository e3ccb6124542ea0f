/*
 * Presents the comparison divider to UI Automation as a slider whose RangeValue pattern works in
 * whole percentages from 0 to 100. Reads and writes are converted to and from the owner's
 * fractional Position.
 */
using System;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace Zaldaren.Wpf.View.ImageComparison;

internal sealed class ImageComparisonDividerAutomationPeer : ThumbAutomationPeer, IRangeValueProvider
{
    private const double PercentMaximum = 100;
    private const double PercentSmallChange = 1;
    private const double PercentLargeChange = 5;

    private readonly ImageComparisonDivider owner;

    public ImageComparisonDividerAutomationPeer(ImageComparisonDivider owner) : base(owner) => this.owner = owner;

    public bool IsReadOnly => !IsEnabled();
    public double Maximum => PercentMaximum;
    public double Minimum => 0;
    public double SmallChange => PercentSmallChange;
    public double LargeChange => PercentLargeChange;
    public double Value => ToPercent(owner.Position);

    /// <summary>
    /// Rounds to a whole percent, so 0.5 gives 50 and 0.123 gives 12.
    /// </summary>
    internal static double ToPercent(double position) => Math.Round(position * PercentMaximum);

    public void SetValue(double value)
    {
        if (!IsEnabled())
        {
            throw new ElementNotEnabledException();
        }

        // NaN is rejected explicitly because it would pass both of the range comparisons.
        if (double.IsNaN(value) || value < 0 || value > PercentMaximum)
        {
            throw new ArgumentOutOfRangeException(nameof(value));
        }

        // SetCurrentValue changes the value without replacing a binding on Position. For example,
        // 25 is stored as 0.25.
        owner.SetCurrentValue(ImageComparisonDivider.PositionProperty, value / PercentMaximum);
    }

    protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Slider;
    protected override string GetClassNameCore() => nameof(ImageComparisonDivider);

    /// <summary>
    /// Returns this peer for RangeValue and leaves every other pattern to the thumb peer.
    /// </summary>
    public override object? GetPattern(PatternInterface patternInterface) =>
        patternInterface == PatternInterface.RangeValue ? this : base.GetPattern(patternInterface);
}
