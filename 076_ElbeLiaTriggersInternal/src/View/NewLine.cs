using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ElbeLia.Triggers.Internal.View;

/// <summary>This just forces the condition widget to go onto a new row</summary>
internal sealed class NewLine : FrameworkElement
{
    public NewLine()
    {
        // A zero-height element as wide as its WrapPanel, so whatever follows it wraps onto a new
        // row.
        Height = 0;

        Binding binding = new()
        {
            RelativeSource = new (RelativeSourceMode.FindAncestor, typeof(WrapPanel), 1),
            Path = new ("ActualWidth")
        };

        SetBinding(WidthProperty, binding);
    }
}
