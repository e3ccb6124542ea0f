/*
 * Wraps the Windows hotkey common control in a TextBox subclass by changing its window class. Keys
 * converts between a Windows Forms Keys value and the control's packed hotkey, with the key code
 * in the low byte and modifier flags in the high byte, sent through HKM_GETHOTKEY and
 * HKM_SETHOTKEY. Modifiers and InvalidKeys are pushed with HKM_SETRULES whenever they change and
 * when the handle is created. AllowSystemKeys lets a fixed set of keys be stored as the hotkey,
 * and OnPaint draws the key name itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Zaldaren.Windows.Forms;

using System.ComponentModel;

using Zaldaren.Runtime.InteropServices;

using static Zaldaren.Runtime.InteropServices.gdi32;
using static Zaldaren.Runtime.InteropServices.user32;

public class HotKey : TextBox
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// Flag bit that KeysToHotKey and HotKeyToKeys map to and from HotKeyModifiers.Extended.
    /// </summary>
    private const Keys ExtendedKey = (Keys)0x80000;

    private HotKeyModifiers _modifiers = HotKeyModifiers.Alt;
    private HotKeyInvalidKeys _invalidkeys = HotKeyInvalidKeys.None |
                                                HotKeyInvalidKeys.Shift;
    /// <summary>
    /// Cached key code and modifiers; overwritten on every Keys get or set by the conversion
    /// helpers.
    /// </summary>
    private int _hotkey = (int)Keys.A;
    private HotKeyModifiers _hotkeyModifiers = HotKeyModifiers.Alt;

    public HotKey()
    {
        this.InitializeComponent();
        SetStyle(ControlStyles.UserPaint, true);
    }

    protected override Size DefaultSize => new(121, 25);

    [DefaultValue(HotKeyModifiers.Alt)]
    public HotKeyModifiers Modifiers
    {
        get => this._modifiers;
        set
        {
            if (this._modifiers != value)
            {
                this._modifiers = value;
                UpdateRules();
            }
        }
    }

    [DefaultValue(HotKeyInvalidKeys.None |
              HotKeyInvalidKeys.Shift)]
    public HotKeyInvalidKeys InvalidKeys
    {
        get => this._invalidkeys;
        set
        {
            if (this._invalidkeys != value)
            {
                this._invalidkeys = value;
                UpdateRules();
            }
        }
    }

    [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public Keys Keys
    {
        get
        {
            // Reading the value also refreshes the cached fields as a side effect of HotKeyToKeys.
            IntPtr result = SendMessage(Handle, Messages.HKM_GETHOTKEY, 0, 0);
            return HotKeyToKeys(result.ToInt32());
        }
        set
        {
            // After disposal the set does nothing and raises no event.
            if (!this.IsDisposed)
            {
                KeysToHotKey(value);
                // Each part is truncated to one byte before packing; HotKeyChanged fires on every
                // set, even when the value is unchanged.
                SendMessage(Handle, Messages.HKM_SETHOTKEY, MakeWord((short)(byte)this._hotkey, (short)(byte)this._hotkeyModifiers), 0);
                OnHotKeyChanged(System.EventArgs.Empty);
            }
        }
    }

    public event EventHandler HotKeyChanged;

    private void OnHotKeyChanged(System.EventArgs e)
    {
        this.HotKeyChanged?.Invoke(this, e);
    }

    private Keys HotKeyToKeys(int hotKey)
    {
        // Ctrl+A comes back as key code 0x41 in the low byte with the Ctrl flag in the high byte,
        // giving Keys.A | Keys.Control.
        this._hotkeyModifiers = (HotKeyModifiers)LoWord(HiByte((short)hotKey));
        this._hotkey = LoWord(LoByte((short)hotKey));

        Keys k = (Keys)this._hotkey;
        if ((this._hotkeyModifiers & HotKeyModifiers.Shift) != 0) k |= Keys.Shift;
        if ((this._hotkeyModifiers & HotKeyModifiers.Ctrl) != 0) k |= Keys.Control;
        if ((this._hotkeyModifiers & HotKeyModifiers.Alt) != 0) k |= Keys.Alt;
        if ((this._hotkeyModifiers & HotKeyModifiers.Extended) != 0) k |= ExtendedKey;
        return k;
    }

    private int KeysToHotKey(Keys keys)
    {
        // Masking with KeyCode drops the modifier bits; the modifiers are then rebuilt from zero
        // from the Shift, Control, Alt and extended bits.
        this._hotkey = (int)(keys & Keys.KeyCode);
        this._hotkeyModifiers = HotKeyModifiers.None;

        if ((keys & Keys.Shift) != 0) this._hotkeyModifiers |= HotKeyModifiers.Shift;
        if ((keys & Keys.Control) != 0) this._hotkeyModifiers |= HotKeyModifiers.Ctrl;
        if ((keys & Keys.Alt) != 0) this._hotkeyModifiers |= HotKeyModifiers.Alt;
        if ((keys & ExtendedKey) != 0) this._hotkeyModifiers |= HotKeyModifiers.Extended;
        return this._hotkey;
    }


    protected override void CreateHandle()
    {
        base.CreateHandle();
        // Rules are sent again once the native window exists.
        UpdateRules();
    }

    private void UpdateRules()
    {
        // InvalidKeys names the forbidden combinations, and the low word of the second argument
        // gives the modifiers the control uses in their place.
        SendMessage(Handle, Messages.HKM_SETRULES, (IntPtr)(int)this.InvalidKeys, MakeLong((int)Modifiers, 0));
        // Re-sends the cached key code paired with the Modifiers property, not the cached decoded
        // modifiers.
        SendMessage(Handle, Messages.HKM_SETHOTKEY, MakeWord((short)(byte)this._hotkey, (short)(byte)(int)this.Modifiers), 0);
    }

    /// <summary>
    /// Sets whether to allow system keys:
    /// Menu or Space for sys menu
    /// F10 to activate menu
    /// Alt + Number for menu shortcuts
    /// Valid values: true or false
    /// </summary>
    public bool AllowSystemKeys { get; set; }


    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
        if (this.AllowSystemKeys)
        {
            if (
                    (m.Msg == (int)Messages.WM_KEYDOWN) ||
                    (m.Msg == (int)Messages.WM_SYSKEYDOWN) ||
                    (m.Msg == (int)Messages.WM_KEYUP)
                )
            {
                // WParam is compared as a character against both key codes and characters in the
                // switch.
                char key = (char)(int)m.WParam;
                // Only a comma key-up reaches the switch; every other key-up gets default
                // handling.
                if ((m.Msg == (int)Messages.WM_KEYUP) && (key != ','))
                {
                    base.WndProc(ref m);
                    return;
                }
                // Listed keys are stored as the hotkey with the modifiers already held in the
                // value. For example, an existing Alt+A followed by Space becomes Alt+Space.
                switch (key)
                {
                    case (char)(int)Keys.Return:
                    case ',':
                    case (char)(int)Keys.Tab:
                    case (char)(int)Keys.Space:
                    case '.':
                    case (char)(int)Keys.Escape:
                    case (char)(int)Keys.Back:
                        {
                            // get the modifier from the existing value
                            Keys modifier = (this.Keys & Keys.Modifiers);

                            // process the current key message normally
                            // allow the control to accept this key
                            base.WndProc(ref m);

                            // store the new key with the existing modifier
                            this.Keys = (Keys)((int)modifier | key);
                            return;
                        }

                }
            }

        }
        base.WndProc(ref m);
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        // The caret is reset and the native text painted, then the key name is drawn over it.
        SelectionStart = 0;
        base.OnPaint(e);

        Keys key = this.Keys;
        string keyName = GetKeyNameText(key);
        // PrintScreen, Snapshot or a "<00>" name are all shown as "PrintScreen".
        if ((key == Keys.PrintScreen) || (key == Keys.Snapshot) || (keyName == "<00>"))
        {
            keyName = Keys.PrintScreen.ToString();
        }
        // Names containing "Num" are replaced by the Keys enum name.
        if (keyName.Contains("Num", System.StringComparison.Ordinal))
        {
            keyName = key.ToString();
        }
        // Drawn in black whatever ForeColor is.
        e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        e.Graphics.DrawString(keyName, Font, Brushes.Black, ClientRectangle);
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams createParams = base.CreateParams;
            // Creates the native window as the hotkey control class instead of an edit box, which
            // is what makes the HKM_ messages work.
            createParams.ClassName = "msctls_hotkey32";
            return createParams;
        }
    }

}
