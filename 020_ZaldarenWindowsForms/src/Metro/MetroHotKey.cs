/*
 * Text box whose native window is created as a Win32 hot key control, so keystrokes become a key
 * plus modifier pair held by the control itself. The Keys property reads and writes that pair
 * through HKM_GETHOTKEY and HKM_SETHOTKEY, converting between the control's packed word and a
 * Windows Forms Keys value. _hotkey and _hotkeyModifiers cache the last converted halves.
 * Modifiers and InvalidKeys feed HKM_SETRULES, which is reapplied whenever a handle is created.
 * After the native paint the key name is drawn over the box, and each call of the private
 * RedrawWindow puts the caret back at the start.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Metro;

public class MetroHotKey : MetroTextBox
{
    private const string HOTKEY_CLASS = "msctls_hotkey32";
    /// <summary>
    /// A bit in the modifier half of Keys that Shift, Control and Alt do not use; it carries the
    /// Extended modifier through a Keys value in both directions of conversion.
    /// </summary>
    private const Keys EXTENDED_KEY = (Keys)0x80000;

    private MetroHotKeyModifiers _modifiers;
    /// <summary>
    /// Key code of the current hot key; it starts as 'A', so the first UpdateRules sends A with the
    /// current Modifiers.
    /// </summary>
    private int _hotkey = (int)'A';
    private MetroHotKeyModifiers _hotkeyModifiers;
    private MetroHotKeyInvalidKeys _invalidkeys = MetroHotKeyInvalidKeys.None | MetroHotKeyInvalidKeys.Shift;

    public event EventHandler HotKeyChanged;

    public MetroHotKey()
    {
        InitializeComponent();
        SetStyle(ControlStyles.UserPaint, true);
    }

    protected override Size DefaultSize
    {
        get
        {
            return new Size(121, 30);
        }
    }

    /// <summary>
    /// The attribute names None as default, and the field starts at None as well, so the two
    /// agree; the trigger key editor relies on None to take keys without modifiers.
    /// </summary>
    [DefaultValue(MetroHotKeyModifiers.None)]
    public MetroHotKeyModifiers Modifiers
    {
        get
        {
            return _modifiers;
        }
        set
        {
            // Only a real change resends the rules; reading Handle inside UpdateRules creates the
            // window if it does not exist yet.
            if (_modifiers != value)
            {
                _modifiers = value;
                UpdateRules();
            }
        }
    }

    [DefaultValue(MetroHotKeyInvalidKeys.None | MetroHotKeyInvalidKeys.Shift)]
    public MetroHotKeyInvalidKeys InvalidKeys
    {
        get
        {
            return _invalidkeys;
        }
        set
        {
            if (_invalidkeys != value)
            {
                _invalidkeys = value;
                UpdateRules();
            }
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Keys Keys
    {
        get
        {
            // The reply packs the key code in its low byte and the modifier flags in the next
            // byte, which HotKeyToKeys unpacks.
            IntPtr h = user32.SendMessage(this.Handle, Messages.HKM_GETHOTKEY, IntPtr.Zero,
                                                                             IntPtr.Zero);
            return HotKeyToKeys(h.ToInt32());
        }
        set
        {
            // A disposed control ignores the new value, so no message is sent, no event fires and
            // nothing is redrawn.
            if (!this.IsDisposed)
            {
                KeysToHotKey(value);
                // Both halves are cast to byte first, so only the low 8 bits of the key code and
                // of the modifier flags reach the control.
                user32.SendMessage(this.Handle, Messages.HKM_SETHOTKEY,
                    (IntPtr)gdi32.MakeWord((short)(byte)_hotkey, (short)(byte)_hotkeyModifiers),
                     IntPtr.Zero);
                OnHotKeyChanged(EventArgs.Empty);
                RedrawWindow();
            }
        }
    }

    public bool AllowSystemKeys { get; set; }

    private void OnHotKeyChanged(EventArgs e)
    {
        if (HotKeyChanged != null)
            HotKeyChanged(this, e);
    }

    private Keys HotKeyToKeys(int hotKey)
    {
        // Reading Keys also overwrites the cached _hotkey and _hotkeyModifiers with what the
        // control reports. Example: a reply with the Ctrl flag in the high byte and 0x41 in the
        // low byte gives Keys.A | Keys.Control.
        _hotkeyModifiers = (MetroHotKeyModifiers)(gdi32.LoWord((gdi32.HiByte((short)hotKey))));
        _hotkey = gdi32.LoWord((gdi32.LoByte((short)hotKey)));
        Keys keys = (Keys)_hotkey;
        if ((_hotkeyModifiers & MetroHotKeyModifiers.Shift) != 0)
            keys |= Keys.Shift;
        if ((_hotkeyModifiers & MetroHotKeyModifiers.Ctrl) != 0)
            keys |= Keys.Control;
        if ((_hotkeyModifiers & MetroHotKeyModifiers.Alt) != 0)
            keys |= Keys.Alt;
        if ((_hotkeyModifiers & MetroHotKeyModifiers.Extended) != 0)
            keys |= EXTENDED_KEY;
        return keys;
    }

    private int KeysToHotKey(Keys keys)
    {
        // The low 16 bits hold the key code, and the modifier flags come from the Keys bits above
        // them. Example: Keys.Control | Keys.B gives _hotkey 66 and _hotkeyModifiers Ctrl.
        _hotkey = (int)keys & 0xFFFF;
        _hotkeyModifiers = MetroHotKeyModifiers.None;
        if (((int)keys & (int)Keys.Shift) != 0)
            _hotkeyModifiers |= MetroHotKeyModifiers.Shift;
        if (((int)keys & (int)Keys.Control) != 0)
            _hotkeyModifiers |= MetroHotKeyModifiers.Ctrl;
        if (((int)keys & (int)Keys.Alt) != 0)
            _hotkeyModifiers |= MetroHotKeyModifiers.Alt;
        if (((int)keys & (int)EXTENDED_KEY) != 0)
            _hotkeyModifiers |= MetroHotKeyModifiers.Extended;
        return _hotkey;
    }

    protected override void CreateHandle()
    {
        // The rules can only be sent to an existing window, so they come after base creation and
        // are resent for every new handle.
        base.CreateHandle();
        UpdateRules();
    }

    private void UpdateRules()
    {
        // HKM_SETRULES takes the invalid combinations in wParam and, in the low word of lParam,
        // the modifiers the control uses in their place. The hot key is then resent with Modifiers
        // so the control shows the current key.
        user32.SendMessage(this.Handle, Messages.HKM_SETRULES, (IntPtr)(int)this.InvalidKeys,
            (IntPtr)gdi32.MakeLong((int)this.Modifiers, 0));
        user32.SendMessage(this.Handle, Messages.HKM_SETHOTKEY,
            (IntPtr)gdi32.MakeWord((short)(byte)_hotkey, (short)(byte)Modifiers), IntPtr.Zero);
        this.SetCaretPos();
    }

    protected override void WndProc(ref Message m)
    {
        switch ((int)m.Msg)
        {
            case (int)Messages.WM_KEYDOWN:
            case (int)Messages.WM_SYSKEYDOWN:
            case (int)Messages.WM_KEYUP:
                // With AllowSystemKeys off, key messages simply fall through to base.WndProc. With
                // it on, the passed flag makes base.WndProc see each message exactly once on every
                // path: up front for key-up messages other than ','; inside the switch for the
                // listed codes otherwise; and at the end of the method for the rest.
                if (AllowSystemKeys)
                {
                    char c = (char)(long)m.WParam;
                    bool passed = (int)m.Msg == (int)Messages.WM_KEYUP && c != ',';
                    if (passed)
                        base.WndProc(ref m);
                    // For the listed codes the native result is replaced. The modifier half of the
                    // current Keys is kept, and the code itself becomes the key. Setting Keys then
                    // raises HotKeyChanged and redraws. Example: current Control | A and a ' '
                    // message give Control | Space.
                    switch ((int)c)
                    {
                        case '\r':
                        case ',':
                        case '\t':
                        case ' ':
                        case '.':
                        case 27:
                        case 8:
                            // The mask keeps only the bits above the key code, such as Shift,
                            // Control and Alt.
                            Keys mod = (Keys)(this.Keys & unchecked((Keys)0xFFFF0000));
                            if (!passed)
                                base.WndProc(ref m);
                            this.Keys = (Keys)(mod) | (Keys)c;
                            return;
                    }
                    if (passed)
                        return;
                }
                break;
            case (int)Messages.WM_PAINT:
                base.WndProc(ref m);
                // Runs after the native paint so the key name drawn here covers what the native
                // control painted inside the padding.
                PaintHotKeyText(m.HWnd);
                return;
        }
        base.WndProc(ref m);
    }

    private void PaintHotKeyText(IntPtr hWnd)
    {
        RECT rcWin = new RECT();
        user32.GetWindowRect(hWnd, ref rcWin);
        Rectangle rcPaint = new Rectangle(0, 0, rcWin.Width, rcWin.Height);
        // GetWindowRect returns screen coordinates, so the region is built from the window's
        // screen corners inset by Padding. DCX_WINDOW together with DCX_INTERSECTRGN then gives a
        // window DC clipped to that inset area.
        IntPtr hRgn = gdi32.CreateRectRgn(rcWin.Left + Padding.Left, rcWin.Top + Padding.Top,
            rcWin.Left + rcPaint.Right - Padding.Right, rcWin.Top + rcPaint.Bottom - Padding.Bottom);
        IntPtr hDC = user32.GetDCEx(hWnd, hRgn, (uint)(DCX.DCX_USESTYLE | DCX.DCX_WINDOW | DCX.DCX_CACHE | DCX.DCX_CLIPSIBLINGS | DCX.DCX_INTERSECTRGN));
        try
        {
            using (Graphics g = Graphics.FromHdc(hDC))
            {
                string output = KeysToString(this.Keys);
                // Drawing uses window-relative coordinates: a white box inset by Padding, then the
                // key name in the theme's text colour inside the same box.
                g.FillRectangle(Brushes.White, new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal,
                    Height - Padding.Vertical));
                using (var textBrush = new SolidBrush(ColorTable.WindowTextColor))
                {
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    g.DrawString(output, this.Font, textBrush,
                        new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal,
                            Height - Padding.Vertical));
                }
            }
        }
        finally
        {
            // The DC from GetDCEx is released even when drawing throws.
            user32.ReleaseDC(hWnd, hDC);
        }
    }

    public static string KeysToString(Keys keys)
    {
        var str = user32.GetKeyNameText(keys);
        // Print Screen and a name of <00> both come back as the PrintScreen enum name. A name
        // containing Num is replaced by the Keys enum name.
        if (keys == Keys.PrintScreen || keys == Keys.Snapshot || str == "<00>")
            return Keys.PrintScreen.ToString();
        if (str.Contains("Num", StringComparison.Ordinal))
            return keys.ToString();
        return str;
    }

    private void SetCaretPos()
    {
        SetCaretPos(0, 0);
    }

    private void RedrawWindow()
    {
        // Frame and Invalidate repaint the border and the contents, and the caret is then put back
        // at 0,0.
        user32.RedrawWindow(this.Handle, IntPtr.Zero, IntPtr.Zero,
            RedrawWindowFlag.Frame | RedrawWindowFlag.Invalidate);
        this.SetCaretPos();
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        RedrawWindow();
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        RedrawWindow();
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        RedrawWindow();
    }

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern bool SetCaretPos(int x, int y);

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
    }

    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Swapping the window class makes the native window a common-controls hot key control, which
    /// is what the HKM_ messages and the WM_PAINT handling above depend on.
    /// </summary>
    protected override CreateParams CreateParams
    {
        get
        {
            var cp = base.CreateParams;
            cp.ClassName = HOTKEY_CLASS;
            return cp;
        }
    }
}
