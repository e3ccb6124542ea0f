/*
 * Attached properties for text input controls: a placeholder text drawn by an adorner on a TextBox
 * or PasswordBox, its foreground brush, and an auto-scroll-to-end switch for a TextBox. Each
 * placeholder change wraps the control in a fresh IPlaceholderTextControl. It then adds or removes
 * an adorner in a static dictionary keyed by the wrapped control, so each control has at most one
 * adorner. Loaded and Unloaded handlers keep that dictionary in step with the control's presence
 * in the visual tree. They dispose the adorner on unload and create a new one on reload.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zaldaren.Wpf.View.Internal;

namespace Zaldaren.Wpf.View.AttachedProperties;

using System.Collections.Concurrent;
using System.Collections.Generic;

public static class TextControl
{
    public static readonly DependencyProperty PlaceholderTextProperty =
        DependencyProperty.RegisterAttached("PlaceholderText", typeof(string), typeof(TextControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender,
                PlaceholderTextChanged));

    /// <summary>
    /// One adorner per control, keyed by the control itself, since a new wrapper is created on
    /// every change.
    /// </summary>
    private static readonly Dictionary<UIElement, PlaceholderTextControlAdorner> TextControlAdorners =
        new ();

    public static string GetPlaceholderText(DependencyObject element)
    {
        return (string)element.GetValue(PlaceholderTextProperty);
    }

    public static void SetPlaceholderText(DependencyObject element, string value)
    {
        element.SetValue(PlaceholderTextProperty, value);
    }

    /// <summary>
    /// Has no change callback, so setting it adds or refreshes no adorner in this class.
    /// </summary>
    public static readonly DependencyProperty PlaceholderTextForegroundProperty =
        DependencyProperty.RegisterAttached("PlaceholderTextForeground", typeof(System.Windows.Media.Brush),
            typeof(TextControl), new PropertyMetadata(default(System.Windows.Media.Brush)));

    public static System.Windows.Media.Brush GetPlaceholderTextForeground(DependencyObject element)
    {
        return (System.Windows.Media.Brush)element.GetValue(PlaceholderTextForegroundProperty);
    }

    public static void SetPlaceholderTextForeground(DependencyObject element, System.Windows.Media.Brush value)
    {
        element.SetValue(PlaceholderTextForegroundProperty, value);
    }

    private static void PlaceholderTextChanged(DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs args)
    {
        var textBox = dependencyObject as TextBox;
        var passwordBox = dependencyObject as PasswordBox;
        if (textBox is null && passwordBox is null)
        {
            // Unlike AutoScrollToEnd, which ignores targets that are not TextBoxes, a wrong
            // element type throws here.
            throw new InvalidOperationException(
                $"PlaceholderText attached property can only be attached to {nameof(TextControl)} or PasswordBox instances");
        }

        // A new wrapper is built on every change. Lookups still match because the dictionary is
        // keyed by the wrapper's TextControl, not by the wrapper.
        IPlaceholderTextControl textControl =
            textBox is null
                ? new PasswordBoxPlaceholderTextControl(passwordBox!)
                : new TextBoxPlaceholderTextControl(textBox);

        var element = (FrameworkElement)dependencyObject;
        // Handlers are removed first so that repeated non-empty changes leave exactly one Loaded
        // and one Unloaded handler.
        element.Loaded -= PlaceholderTextControlLoaded;
        element.Unloaded -= PlaceholderTextControlUnloaded;

        // Null or empty text turns the placeholder off: the adorner is disposed and the load
        // handlers stay detached.
        if (string.IsNullOrEmpty((string)args.NewValue))
        {
            RemovePlaceholderTextAdorner(textControl);

            return;
        }

        element.Loaded += PlaceholderTextControlLoaded;
        element.Unloaded += PlaceholderTextControlUnloaded;
        // If this control already has an adorner, changing to another non-empty text keeps that
        // adorner rather than building a new one.
        AddPlaceholderTextAdorner(textControl);
    }

    /// <summary>
    /// Returns null for any other sender, which makes both load handlers do nothing.
    /// </summary>
    private static IPlaceholderTextControl? CreatePlaceholderTextControl(object sender)
    {
        return sender switch
        {
            TextBox textBox => new TextBoxPlaceholderTextControl(textBox),
            PasswordBox passwordBox => new PasswordBoxPlaceholderTextControl(passwordBox),
            _ => null
        };
    }

    private static void PlaceholderTextControlLoaded(object sender, RoutedEventArgs e)
    {
        var textControl = CreatePlaceholderTextControl(sender);
        // Re-creates the adorner that Unloaded disposed, provided the placeholder text is still
        // non-empty.
        if (textControl is not null && !string.IsNullOrEmpty(GetPlaceholderText((DependencyObject)sender)))
        {
            AddPlaceholderTextAdorner(textControl);
        }
    }

    private static void PlaceholderTextControlUnloaded(object sender, RoutedEventArgs e)
    {
        var textControl = CreatePlaceholderTextControl(sender);
        if (textControl is not null)
        {
            RemovePlaceholderTextAdorner(textControl);
        }
    }

    private static void RemovePlaceholderTextAdorner(IPlaceholderTextControl textControl)
    {
        if (!TextControlAdorners.ContainsKey(textControl.TextControl))
        {
            return;
        }

        // The adorner is disposed, not just dropped from the dictionary, whenever the control
        // unloads or the text is cleared.
        TextControlAdorners[textControl.TextControl]
            .Dispose();
        TextControlAdorners.Remove(textControl.TextControl);
    }

    private static void AddPlaceholderTextAdorner(IPlaceholderTextControl textControl)
    {
        // Keeps Add from throwing on a duplicate key when both the change callback and Loaded try
        // to add an adorner.
        if (TextControlAdorners.ContainsKey(textControl.TextControl))
        {
            return;
        }

        TextControlAdorners.Add(textControl.TextControl, new PlaceholderTextControlAdorner(textControl));
    }

    public static readonly DependencyProperty AutoScrollToEndProperty =
        DependencyProperty.RegisterAttached("AutoScrollToEnd", typeof(bool), typeof(ListBox),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None,
                AutoScrollToEndChanged));

    public static bool GetAutoScrollToEnd(DependencyObject element)
    {
        return (bool)element.GetValue(AutoScrollToEndProperty);
    }

    public static void SetAutoScrollToEnd(DependencyObject element, bool value)
    {
        element.SetValue(AutoScrollToEndProperty, value);
    }

    private static void AutoScrollToEndChanged(DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs args)
    {
        // The new value is parsed from its string form, so only values that print as True or False
        // pass. Any element other than a TextBox is ignored.
        if (!bool.TryParse(args.NewValue?.ToString(), out var b) || dependencyObject is not TextBox textBox)
        {
            return;
        }

        // Change callbacks run only on an actual change, so true never arrives twice in a row, and
        // the handler is attached once each time the switch turns on.
        if (b)
        {
            textBox.TextChanged += TextChanged;
        }
        else
        {
            textBox.TextChanged -= TextChanged;
        }
    }

    private static void TextChanged(object sender, TextChangedEventArgs e)
    {
        if (sender is not TextBox textBox)
        {
            return;
        }

        // Runs after every text change, including edits made in the middle of the text.
        textBox.ScrollToEnd();
    }
}
