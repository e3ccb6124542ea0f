using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Window = System.Windows.Window;

namespace Zaldaren.Wpf.View.AttachedProperties;

[SuppressMessage("ReSharper", "InconsistentNaming")]
public static class Button
{
    /// <summary>
    /// Setting true subscribes the maximize toggle to Click and false unsubscribes it, so each real
    /// change adds or removes exactly one handler.
    /// </summary>
    public static readonly DependencyProperty IsMaximizeRestoreProperty = DependencyProperty.RegisterAttached("IsMaximizeRestore", typeof(bool), typeof(Button),
        new PropertyMetadata(default(bool), IsMaximizeRestoreChanged));

    public static readonly DependencyProperty DialogResultProperty = DependencyProperty.RegisterAttached("DialogResult", typeof(bool),
        typeof(Button), new UIPropertyMetadata(false, PropertyChangedCallback));

    public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius),
        typeof(Button), new UIPropertyMetadata(default(CornerRadius)));

    public static bool GetIsMaximizeRestore(DependencyObject obj)
    {
        return (bool)obj.GetValue(IsMaximizeRestoreProperty);
    }

    public static void SetIsMaximizeRestore(DependencyObject obj, bool value)
    {
        obj.SetValue(IsMaximizeRestoreProperty, value);
    }
    public static bool GetDialogResult(System.Windows.Controls.Button button)
    {
        return (bool)button.GetValue(DialogResultProperty);
    }
    public static void SetDialogResult(System.Windows.Controls.Button button, bool value)
    {
        button.SetValue(DialogResultProperty, value);
    }
    public static CornerRadius GetCornerRadius(DependencyObject element)
    {
        return (CornerRadius)element.GetValue(CornerRadiusProperty);
    }
    public static void SetCornerRadius(DependencyObject element, CornerRadius value)
    {
        element.SetValue(CornerRadiusProperty, value);
    }

    /// <summary>
    /// Anything other than a Button is ignored silently here, unlike DialogResult, which throws.
    /// </summary>
    static void IsMaximizeRestoreChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not System.Windows.Controls.Button obj
            || e.NewValue is not bool newValue)
        {
            return;
        }

        if (newValue)
        {
            obj.Click += MaximizeRestoreClicked;
        }
        else
        {
            obj.Click -= MaximizeRestoreClicked;
        }
    }

    static void MaximizeRestoreClicked(object sender, RoutedEventArgs e)
    {
        if (sender is not DependencyObject dependencyObject
            || Window.GetWindow(dependencyObject) is not { } window)
        {
            return;
        }

        // The click is marked handled only once a window is found, so a button outside any window
        // lets the event keep routing.
        e.Handled = true;
        window.WindowState = window.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
    }

    /// <summary>
    /// Each change of DialogResult removes the Click handler before adding it again, so a button
    /// keeps exactly one handler however often the value is toggled.
    /// </summary>
    static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
    {
        if (dependencyObject is not System.Windows.Controls.Button button)
        {
            throw new InvalidOperationException("AttachedProperties.Button can only be attached to Button instances");
        }

        if (args.Property.Equals(DialogResultProperty))
        {
            button.Click -= DialogResultClicked;
            button.Click += DialogResultClicked;
        }
    }

    static void DialogResultClicked(object sender, RoutedEventArgs e)
    {
        if (sender is not System.Windows.Controls.Button button)
        {
            return;
        }

        if (Window.GetWindow(button) is not { } window)
        {
            return;
        }

        // The value is read at click time, not captured when attached, so later changes to
        // DialogResult still apply.
        var dialogResult = GetDialogResult(button);
        // A hidden window is skipped before DialogResult is set.
        if (!window.IsVisible)
        {
            return;
        }

        try
        {
            window.DialogResult = dialogResult;
        }
        catch (InvalidOperationException)
        {
            // Oddly, the framework will occasionally set this to fire even though the window is shown as modeless.
        }
    }
}
