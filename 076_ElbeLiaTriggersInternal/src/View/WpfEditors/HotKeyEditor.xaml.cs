/*
 * Captures a hot-key combination from keystrokes and stores it as a Windows Forms Keys value. Each
 * key press builds the combination from the pressed key and the current modifier state and shows
 * it as text, but only a non-modifier key updates Keys and marks a combination as held. After
 * that, the HotKeyBlockEditorViewModel commit runs once every key is released, and losing keyboard
 * focus also commits. While only modifiers are being pressed, the text follows them without
 * changing Keys.
 */
using System.Linq;
using System.Windows;
using Input = System.Windows.Input;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Triggers.Internal.View.WpfEditors;

using Forms = System.Windows.Forms;

internal sealed partial class HotKeyEditor
{
    /// <summary>
    /// Set when a non-modifier key completes a combination; cleared when all keys are up and the
    /// commit has run.
    /// </summary>
    private bool isValidCombinationDown;

    public static readonly DependencyProperty KeysProperty = DependencyProperty.Register(
        nameof(Keys), typeof(Forms.Keys), typeof(HotKeyEditor),
        new FrameworkPropertyMetadata(default(Forms.Keys), OnKeysChanged) { BindsTwoWayByDefault = true });

    public static readonly DependencyProperty WithinPopupProperty = DependencyProperty.Register(
        nameof(WithinPopup), typeof(bool), typeof(HotKeyEditor), new PropertyMetadata(false));

    public Forms.Keys Keys
    {
        get => (Forms.Keys)GetValue(KeysProperty);
        set => SetValue(KeysProperty, value);
    }

    public bool WithinPopup
    {
        get => (bool)GetValue(WithinPopupProperty);
        set => SetValue(WithinPopupProperty, value);
    }

    public HotKeyEditor()
    {
        InitializeComponent();

        void FocusOnLoaded(object _, RoutedEventArgs __)
        {
            if (!WithinPopup)
            {
                return;
            }

            Focus();
        }

        Loaded += FocusOnLoaded;
    }

    protected override void OnLostKeyboardFocus(Input.KeyboardFocusChangedEventArgs e)
    {
        base.OnLostKeyboardFocus(e);
        Commit();
    }

    protected override void OnPreviewKeyDown(Input.KeyEventArgs e)
    {
        var key = GetKeyOfInterest(e);
        var keys = KeysFromWpfKey(key, Input.Keyboard.Modifiers);
        Text = MetroHotKey.KeysToString(keys);

        // Pressing Ctrl then Shift shows the modifiers but leaves Keys as it was; pressing S next
        // stores Ctrl+Shift+S.
        if (!IsModifier(key))
        {
            isValidCombinationDown = true;
            Keys = keys;
        }

        e.Handled = true;
    }

    protected override void OnKeyDown(Input.KeyEventArgs e)
    {
        // Bubbling key-downs go through the same handling as the preview event.
        OnPreviewKeyDown(e);
    }

    protected override void OnPreviewKeyUp(Input.KeyEventArgs e)
    {
        e.Handled = true;

        if (isValidCombinationDown)
        {
            // The commit waits until every key, modifiers included, is up, so releasing S before
            // Ctrl does not commit early.
            if (!IsAnyKeyDown())
            {
                isValidCombinationDown = false;
                Commit();
            }
        }
        else
        {
            // No full combination was pressed, so a released modifier only rebuilds the displayed
            // text from the current modifier state.
            var key = GetKeyOfInterest(e);
            if (!IsModifier(key))
            {
                return;
            }

            Text = MetroHotKey.KeysToString(KeysFromWpfKey(key, Input.Keyboard.Modifiers));
        }
    }

    private void Commit()
    {
        (DataContext as HotKeyBlockEditorViewModel)?.Commit(NavigationDirection.None);
    }

    private static bool IsAnyKeyDown()
    {
        // Polls every Key value other than None through Keyboard.IsKeyDown.
        return Zaldaren.EnumHelper.GetValues<Input.Key>()
            .Except(new[] { Input.Key.None })
            .Any(Input.Keyboard.IsKeyDown);
    }

    private static Input.Key GetKeyOfInterest(Input.KeyEventArgs e)
    {
        // While Alt is held WPF reports Key.System and puts the actual key in SystemKey.
        return e.Key is Input.Key.System
            ? e.SystemKey
            : e.Key;
    }

    // This is not complete, do not use it elsewhere
    private static bool IsModifier(Input.Key key)
    {
        return key is Input.Key.LeftAlt or Input.Key.RightAlt
            or Input.Key.RightShift or Input.Key.LeftShift
            or Input.Key.LeftCtrl or Input.Key.RightCtrl
            or Input.Key.LWin or Input.Key.RWin;
    }

    private static Forms.Keys KeysFromWpfKey(Input.Key key, Input.ModifierKeys modifierKeys)
    {
        // A modifier key contributes no key code, so modifier-only input yields just the modifier
        // flags; Ctrl+S gives the virtual-key code of S combined with Keys.Control.
        var result = (Forms.Keys)(IsModifier(key) ? 0 : Input.KeyInterop.VirtualKeyFromKey(key));
        if ((modifierKeys & Input.ModifierKeys.Shift) != 0)
        {
            result |= Forms.Keys.Shift;
        }

        if ((modifierKeys & Input.ModifierKeys.Control) != 0)
        {
            result |= Forms.Keys.Control;
        }

        if ((modifierKeys & Input.ModifierKeys.Alt) != 0)
        {
            result |= Forms.Keys.Alt;
        }

        if ((modifierKeys & Input.ModifierKeys.Windows) != 0)
        {
            // The Windows modifier sets the 0x80000 bit in the result.
            result |= (Forms.Keys)0x80000;
        }

        return result;
    }

    private static void OnKeysChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        var editor = (HotKeyEditor)obj;
        var keys = (Forms.Keys)args.NewValue;
        // Keeps the text in step whenever Keys changes, including when a binding sets it from
        // outside.
        editor.Text = MetroHotKey.KeysToString(keys);
    }
}
