/*
 * None of these properties has a change callback, so they only store values for the popup's
 * template and code to set and read.
 */
using System.Windows;

namespace Zaldaren.Wpf.View.AttachedProperties;

/// <summary>
///     Attached properties used by the pill dropdown popup: the selected value, the
///     keyboard-highlighted value and whether the pill is enabled.
/// </summary>
public static class PillDropdownPopup
{
    /// <summary>
    /// Typed as object with a null default, so any item type can be stored, and null means nothing
    /// is selected.
    /// </summary>
    public static readonly DependencyProperty SelectedValueProperty =
        DependencyProperty.RegisterAttached("SelectedValue", typeof(object),
            typeof(PillDropdownPopup), new PropertyMetadata(null));

    /// <summary>
    /// Kept separate from SelectedValue, so the keyboard highlight can move without changing the
    /// selection.
    /// </summary>
    public static readonly DependencyProperty KeyboardHighlightValueProperty =
        DependencyProperty.RegisterAttached("KeyboardHighlightValue", typeof(object),
            typeof(PillDropdownPopup), new PropertyMetadata(null));

    /// <summary>
    /// Defaults to true, so a pill counts as enabled until this is set. It is a separate property
    /// from UIElement.IsEnabled, and setting it does not disable input by itself.
    /// </summary>
    public static readonly DependencyProperty IsEnabledProperty =
        DependencyProperty.RegisterAttached("IsEnabled", typeof(bool),
            typeof(PillDropdownPopup), new PropertyMetadata(true));

    public static object GetSelectedValue(DependencyObject element)
    {
        return element.GetValue(SelectedValueProperty);
    }

    public static void SetSelectedValue(DependencyObject element, object value)
    {
        element.SetValue(SelectedValueProperty, value);
    }

    public static object GetKeyboardHighlightValue(DependencyObject element)
    {
        return element.GetValue(KeyboardHighlightValueProperty);
    }

    public static void SetKeyboardHighlightValue(DependencyObject element, object value)
    {
        element.SetValue(KeyboardHighlightValueProperty, value);
    }

    public static bool GetIsEnabled(DependencyObject element)
    {
        return (bool)element.GetValue(IsEnabledProperty);
    }

    public static void SetIsEnabled(DependencyObject element, bool value)
    {
        element.SetValue(IsEnabledProperty, value);
    }
}
