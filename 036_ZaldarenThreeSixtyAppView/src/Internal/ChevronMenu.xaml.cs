/*
 * User control holding a toggle button (`ToggleButton`) and exposing five dependency properties:
 * menu position, open state, transparency, a visibility flag and a button template. Focus handling
 * sets `CanBeVisible` and passes focus from the control itself on to `ToggleButton`. The two
 * private handlers, attached from markup, uncheck the toggle after a menu item click and put focus
 * back on it after a close.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zaldaren.ThreeSixty.App.View.Internal;

internal sealed partial class ChevronMenu
{
    /// <summary>
    /// Defaults to `MenuPosition.Below` when nothing sets it.
    /// </summary>
    public static readonly DependencyProperty MenuPositionProperty = DependencyProperty.Register("MenuPosition", typeof(MenuPosition), typeof(ChevronMenu), new PropertyMetadata(MenuPosition.Below));

    public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(ChevronMenu), new PropertyMetadata(false));

    public static readonly DependencyProperty IsTransparentProperty = DependencyProperty.Register("IsTransparent", typeof(bool), typeof(ChevronMenu), new PropertyMetadata(false));

    /// <summary>
    /// Starts false; in this class only the focus overrides change it, and they only ever set it to
    /// true.
    /// </summary>
    public static readonly DependencyProperty CanBeVisibleProperty = DependencyProperty.Register("CanBeVisible", typeof(bool), typeof(ChevronMenu), new PropertyMetadata(false));

    /// <summary>
    /// Null by default, leaving the button template to whatever the markup supplies.
    /// </summary>
    public static readonly DependencyProperty MenuButtonTemplateProperty = DependencyProperty.Register("MenuButtonTemplate", typeof(ControlTemplate), typeof(ChevronMenu), new PropertyMetadata(null));

    public ChevronMenu()
    {
        this.InitializeComponent();
    }

    public MenuPosition MenuPosition
    {
        get => (MenuPosition)this.GetValue(MenuPositionProperty);
        set => this.SetValue(MenuPositionProperty, value);
    }

    public bool IsOpen
    {
        get => (bool)this.GetValue(IsOpenProperty);
        set => this.SetValue(IsOpenProperty, value);
    }

    public bool IsTransparent
    {
        get => (bool)this.GetValue(IsTransparentProperty);
        set => this.SetValue(IsTransparentProperty, value);
    }

    public bool CanBeVisible
    {
        get => (bool)this.GetValue(CanBeVisibleProperty);
        set => this.SetValue(CanBeVisibleProperty, value);
    }

    public ControlTemplate MenuButtonTemplate
    {
        get => (ControlTemplate)this.GetValue(MenuButtonTemplateProperty);
        set => this.SetValue(MenuButtonTemplateProperty, value);
    }

    protected override void OnGotFocus(RoutedEventArgs e)
    {
        base.OnGotFocus(e);

        // Only focus landing on the control itself is forwarded; focus arriving on a descendant is
        // left where it is.
        if (object.Equals(e.OriginalSource, this))
        {
            this.CanBeVisible = true;
            this.ToggleButton.Focus();
        }
    }

    protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnGotKeyboardFocus(e);
        // Runs for keyboard focus on the control or any descendant, so the forward to
        // `ToggleButton` above also ends here.
        this.CanBeVisible = true;
    }

    private void MenuItem_OnClick(object sender, RoutedEventArgs e)
    {
        // Clears the toggle's checked state whenever a menu item is clicked.
        this.ToggleButton.IsChecked = false;
    }

    private void Popup_Closed(object sender, EventArgs e)
    {
        // Focus returning to `ToggleButton` also reaches `OnGotKeyboardFocus`, setting
        // `CanBeVisible` again.
        this.ToggleButton.Focus();
    }
}
