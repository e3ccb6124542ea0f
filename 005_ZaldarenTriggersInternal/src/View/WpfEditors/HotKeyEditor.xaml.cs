/*
 * Records a hot-key combination typed into the control and exposes it as a WinForms Keys value
 * through the two-way Keys dependency property. The preview key handlers take every key press.
 * While only modifiers are held, the text shows that partial combination. The first non-modifier
 * key stores the full combination in Keys. The isValidCombinationDown flag links key-down to
 * key-up, so the view model's Commit runs once every key is released after a complete combination,
 * and again whenever keyboard focus leaves.
 */
namespace Zaldaren.Triggers.Internal.View.WpfEditors
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Zaldaren.Triggers.Internal.ViewModel;
    using Zaldaren.Windows.Forms.Metro;
    using KeyEventArgs = System.Windows.Input.KeyEventArgs;

    internal sealed partial class HotKeyEditor
    {
        /// <summary>
        /// Binds two-way by default, so a plain binding writes each recorded combination back to
        /// its source.
        /// </summary>
        public static readonly DependencyProperty KeysProperty = DependencyProperty.Register(nameof(Keys), typeof(System.Windows.Forms.Keys), typeof(HotKeyEditor), new FrameworkPropertyMetadata(System.Windows.Forms.Keys.None, OnKeysChanged) { BindsTwoWayByDefault = true });
        /// <summary>
        /// Set when a non-modifier key completes a combination, and cleared by the key-up that
        /// finds no key held; that key-up is what commits.
        /// </summary>
        private bool isValidCombinationDown;

        public HotKeyEditor()
        {
            this.InitializeComponent();
        }

        public System.Windows.Forms.Keys Keys
        {
            get { return (System.Windows.Forms.Keys)this.GetValue(KeysProperty); }
            set { this.SetValue(KeysProperty, value); }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            // Commits whatever the key state, so leaving the control also ends an edit that no
            // key-up finished.
            this.Commit();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            var key = GetKeyOfInterest(e);
            var keys = KeysFromWpfKey(key, Keyboard.Modifiers);
            // Text is refreshed on every press, so holding Ctrl alone shows just that modifier
            // until a main key follows.
            this.Text = MetroHotKey.KeysToString(keys);
            // Only a non-modifier key completes a combination; e.g. Ctrl, then Shift, then K
            // stores Control|Shift|K, while Ctrl and Shift alone leave Keys unchanged.
            if (!IsModifier(key))
            {
                this.isValidCombinationDown = true;
                this.Keys = keys;
            }
            e.Handled = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Any KeyDown that reaches this handler goes through the same recording logic.
            this.OnPreviewKeyDown(e);
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            e.Handled = true;
            if (this.isValidCombinationDown)
            {
                // The commit waits until no key at all is down, so releasing only K from Ctrl+K
                // leaves it pending.
                if (!IsAnyKeyDown())
                {
                    this.isValidCombinationDown = false;
                    this.Commit();
                }
                return;
            }
            // With no complete combination, releasing a modifier redraws the text from the
            // modifiers still reported as held.
            var key = GetKeyOfInterest(e);
            if (!IsModifier(key))
            {
                return;
            }
            this.Text = MetroHotKey.KeysToString(KeysFromWpfKey(key, Keyboard.Modifiers));
        }

        private void Commit()
        {
            (this.DataContext as HotKeyBlockEditorViewModel)?.Commit();
        }

        private static bool IsAnyKeyDown()
        {
            // Polls every Key value except None, so any key still held, even one outside the
            // combination, delays the commit.
            return EnumHelper.GetValues<Key>().Except(new[] { Key.None }).Any(Keyboard.IsKeyDown);
        }

        private static Key GetKeyOfInterest(KeyEventArgs e)
        {
            // With Alt held, WPF reports Key.System and puts the real key in SystemKey; e.g. Alt+F
            // arrives as System with SystemKey F, and this returns F.
            return e.Key == Key.System ? e.SystemKey : e.Key;
        }

        /// <summary>
        /// Compares Key values for equality, so only the listed modifier keys count as a
        /// modifier.
        /// </summary>
        private static bool IsModifier(Key key)
        {
            return key == Key.LeftAlt || key == Key.RightAlt || key == Key.LeftCtrl || key == Key.RightCtrl || key == Key.LeftShift || key == Key.RightShift || key == Key.LWin || key == Key.RWin;
        }

        private static System.Windows.Forms.Keys KeysFromWpfKey(Key key, ModifierKeys modifierKeys)
        {
            // A modifier key adds no key code, only its flag; any other key becomes its Win32
            // virtual-key code, which is the value WinForms Keys uses.
            var keys = (System.Windows.Forms.Keys)(IsModifier(key) ? 0 : KeyInterop.VirtualKeyFromKey(key));
            if ((modifierKeys & ModifierKeys.Shift) != 0)
            {
                keys |= System.Windows.Forms.Keys.Shift;
            }
            if ((modifierKeys & ModifierKeys.Control) != 0)
            {
                keys |= System.Windows.Forms.Keys.Control;
            }
            if ((modifierKeys & ModifierKeys.Alt) != 0)
            {
                keys |= System.Windows.Forms.Keys.Alt;
            }
            if ((modifierKeys & ModifierKeys.Windows) != 0)
            {
                keys |= (System.Windows.Forms.Keys)0x80000;
            }

            return keys;
        }

        private static void OnKeysChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var control = (HotKeyEditor)obj;
            var keys = (System.Windows.Forms.Keys)args.NewValue;
            // Keeps the displayed text in step with Keys, whether the change came from typing or
            // from the bound source.
            control.Text = MetroHotKey.KeysToString(keys);
        }
    }
}
