/*
 * Text editor control that passes keyboard focus to its inner TextBox and tells a
 * StringValueBlockEditorViewModel when focus leaves it entirely. When WithinPopup is set, it
 * focuses the box and selects all text once loaded.
 */
using System.Windows;
using System.Windows.Input;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View.WpfEditors;

internal partial class StringEditor
{
    public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.Register(
        nameof(Placeholder), typeof(string), typeof(StringEditor), new PropertyMetadata(default(string)));

    public static readonly DependencyProperty WithinPopupProperty = DependencyProperty.Register(
        nameof(WithinPopup), typeof(bool), typeof(StringEditor), new PropertyMetadata(false));

    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    public bool WithinPopup
    {
        get => (bool)GetValue(WithinPopupProperty);
        set => SetValue(WithinPopupProperty, value);
    }

    public StringEditor()
    {
        InitializeComponent();

        void FocusOnLoaded(object _, RoutedEventArgs __)
        {
            if (!WithinPopup
                || TextBox is null)
            {
                return;
            }

            TextBox.Focus();
            TextBox.SelectAll();
        }

        // Focus landing on the control itself is handed down to the inner TextBox.
        void FocusOnTextboxGotKeyboardFocus(object _, KeyboardFocusChangedEventArgs __)
        {
            TextBox.Focus();
        }

        void LostFocus(object _, DependencyPropertyChangedEventArgs args)
        {
            // Runs on every change of IsKeyboardFocusWithin; only the change to false, when focus
            // has left the control and all its descendants, notifies the view model.
            if (!IsKeyboardFocusWithin)
            {
                (DataContext as StringValueBlockEditorViewModel)?.OnLostFocus();
            }
        }

        Loaded += FocusOnLoaded;
        GotKeyboardFocus += FocusOnTextboxGotKeyboardFocus;
        IsKeyboardFocusWithinChanged += LostFocus;
    }
}
