/*
 * Code-behind for a label control with an info tooltip, exposing Text and InfoToolTip as
 * dependency properties so markup can bind both.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.Ai.View;

public partial class AiLabelWithInfo : UserControl
{
    public static readonly DependencyProperty TextProperty =
     DependencyProperty.Register(
             "Text",
             typeof(string),
             typeof(AiLabelWithInfo),
             new FrameworkPropertyMetadata(string.Empty));

    /// <summary>
    /// No metadata is given here, so InfoToolTip defaults to null, while Text above defaults to an
    /// empty string.
    /// </summary>
    public static readonly DependencyProperty InfoToolTipProperty =
        DependencyProperty.Register(
            "InfoToolTip",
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
