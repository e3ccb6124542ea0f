/*
 * Keeps the marker's preview open for as long as either the pointer is over it or it has keyboard
 * focus. Each enter or focus event opens the preview, and each leave or lost-focus event sets it
 * from whichever input still holds. The marker also reports changes of its item status to screen
 * readers.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElbeLia.Ai.Images.View;

/// <summary>
/// A marker on the image. It opens its preview while the pointer is over it or it has
/// keyboard focus.
/// </summary>
internal sealed class AiImageEditMarker : Button
{
    public static readonly DependencyProperty IsPreviewOpenProperty = DependencyProperty.Register(
        nameof(IsPreviewOpen), typeof(bool), typeof(AiImageEditMarker), new PropertyMetadata(false));

    /// <summary>
    /// Only stored here; nothing in this class reads or sets it.
    /// </summary>
    public static readonly DependencyProperty IsPreviewOnLeftProperty = DependencyProperty.Register(
        nameof(IsPreviewOnLeft), typeof(bool), typeof(AiImageEditMarker), new PropertyMetadata(false));

    public bool IsPreviewOpen
    {
        get => (bool)GetValue(IsPreviewOpenProperty);
        set => SetValue(IsPreviewOpenProperty, value);
    }

    public bool IsPreviewOnLeft
    {
        get => (bool)GetValue(IsPreviewOnLeftProperty);
        set => SetValue(IsPreviewOnLeftProperty, value);
    }

    protected override void OnMouseEnter(MouseEventArgs e)
    {
        base.OnMouseEnter(e);
        IsPreviewOpen = true;
    }

    protected override void OnMouseLeave(MouseEventArgs e)
    {
        base.OnMouseLeave(e);
        // The preview stays open if the marker still has focus, for example after tabbing to it
        // and then moving the pointer away.
        IsPreviewOpen = IsKeyboardFocused;
    }

    protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnGotKeyboardFocus(e);
        IsPreviewOpen = true;
    }

    protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnLostKeyboardFocus(e);
        // Closes only if the pointer has also left.
        IsPreviewOpen = IsMouseOver;
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        // A status change is raised only once an automation peer exists, because FromElement gives
        // null before then.
        if (ReferenceEquals(e.Property, AutomationProperties.ItemStatusProperty))
        {
            // Let screen readers know that the item status changed
            UIElementAutomationPeer.FromElement(this)?.RaisePropertyChangedEvent(
                AutomationElementIdentifiers.ItemStatusProperty, e.OldValue, e.NewValue);
        }
    }
}
