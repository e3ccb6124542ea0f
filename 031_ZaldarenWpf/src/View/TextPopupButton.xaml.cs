/*
 * Exposes Label, Text and Placement as dependency properties for the markup to bind, and lets code
 * close the TextPopup element through ClosePopup.
 */
#nullable enable
using System.Windows;
using System.Windows.Controls.Primitives;
using UserControl = System.Windows.Controls.UserControl;

namespace Zaldaren.Wpf.View;

/// <summary>
/// Interaction logic for TextPopupButton.xaml
/// </summary>
public sealed partial class TextPopupButton : UserControl
{
    /// <summary>
    /// Label defaults to an empty string, Text to null and Placement to Top; these defaults apply
    /// until a value is set or bound.
    /// </summary>
    public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register("Label", typeof(string), typeof(TextPopupButton), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register("Text", typeof(string), typeof(TextPopupButton), new PropertyMetadata(null));

    public static readonly DependencyProperty PlacementProperty =
        DependencyProperty.Register("Placement", typeof(PlacementMode), typeof(TextPopupButton), new PropertyMetadata(PlacementMode.Top));

    public string? Label
    {
        // A null assigned explicitly comes back as null despite the cast to string.
        get => (string)GetValue(LabelProperty);
        set => SetValue(LabelProperty, value);
    }

    public string? Text
    {
        get => (string?)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public PlacementMode Placement
    {
        get => (PlacementMode)GetValue(PlacementProperty);
        set => SetValue(PlacementProperty, value);
    }

    public TextPopupButton()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Returns true only when it actually closed an open popup, and false when the popup was
    /// already closed, so callers can tell whether the call changed anything.
    /// </summary>
    public bool ClosePopup()
    {
        if (TextPopup.IsOpen == false)
            return false;
        TextPopup.IsOpen = false;
        return true;
    }
}
