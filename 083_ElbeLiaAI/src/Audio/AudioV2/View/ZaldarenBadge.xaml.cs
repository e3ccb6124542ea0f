/*
 * Code-behind for a WPF user control that exposes four layout settings as dependency properties,
 * so XAML, styles and bindings can set them: corner radius, icon size, gap and text margin. Each
 * CLR property only forwards to GetValue or SetValue. The constructor loads the control's markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.AI.Audio.AudioV2.View;

// ReSharper disable once RedundantExtendsListEntry
public partial class ZaldarenBadge : UserControl
{
    /// <summary>
    /// The default radius of 12 rounds all four corners equally. Any instance that never sets the
    /// property uses this metadata default.
    /// </summary>
    public static readonly DependencyProperty CornerRadiusProperty =
        DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(ZaldarenBadge),
            new PropertyMetadata(new CornerRadius(12)));

    public static readonly DependencyProperty IconSizeProperty =
        DependencyProperty.Register(nameof(IconSize), typeof(double), typeof(ZaldarenBadge),
            new PropertyMetadata(14d));

    public static readonly DependencyProperty GapProperty =
        DependencyProperty.Register(nameof(Gap), typeof(double), typeof(ZaldarenBadge),
            new PropertyMetadata(6d));

    /// <summary>
    /// Thickness(0, 0, 4, 2) reads left, top, right, bottom, so by default the text gets 4 units of
    /// space on the right and 2 at the bottom.
    /// </summary>
    public static readonly DependencyProperty TextMarginProperty =
        DependencyProperty.Register(nameof(TextMargin), typeof(Thickness), typeof(ZaldarenBadge),
            new PropertyMetadata(new Thickness(0, 0, 4, 2)));

    public CornerRadius CornerRadius
    {
        get => (CornerRadius)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    public double IconSize
    {
        get => (double)GetValue(IconSizeProperty);
        set => SetValue(IconSizeProperty, value);
    }

    public double Gap
    {
        get => (double)GetValue(GapProperty);
        set => SetValue(GapProperty, value);
    }

    public Thickness TextMargin
    {
        get => (Thickness)GetValue(TextMarginProperty);
        set => SetValue(TextMarginProperty, value);
    }

    public ZaldarenBadge()
    {
        InitializeComponent();
    }
}
