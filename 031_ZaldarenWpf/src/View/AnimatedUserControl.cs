using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Zaldaren.Wpf.View;

/// <summary>
/// A user control that fades in each time it becomes visible.
/// </summary>
public class AnimatedUserControl : UserControl
{
    private static readonly Duration FadeInDuration = new(TimeSpan.FromMilliseconds(200));

    public AnimatedUserControl()
    {
        IsVisibleChanged += OnIsVisibleChanged;
    }

    private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.NewValue is true)
        {
            BeginAnimation(OpacityProperty, new DoubleAnimation(0.0, 1.0, FadeInDuration));
        }
    }
}
