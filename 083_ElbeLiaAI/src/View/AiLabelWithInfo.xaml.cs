/*
 * Code-behind for a label control that exposes Text and InfoToolTip dependency properties for its
 * XAML to bind to.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.AI.View;

public partial class AiLabelWithInfo : UserControl
{
    /// <summary>
    /// Text defaults to an empty string.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        nameof(Text),
        typeof(string),
        typeof(AiLabelWithInfo),
        new FrameworkPropertyMetadata(string.Empty));

    /// <summary>
    /// No metadata is given here, so InfoToolTip defaults to null.
    /// </summary>
    public static readonly DependencyProperty InfoToolTipProperty = DependencyProperty.Register(
        nameof(InfoToolTip),
        typeof(string),
        typeof(AiLabelWithInfo));

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public string InfoToolTip
    {
        get => (string)GetValue(InfoToolTipProperty);
        set => SetValue(InfoToolTipProperty, value);
    }

    public AiLabelWithInfo() => InitializeComponent();
}
