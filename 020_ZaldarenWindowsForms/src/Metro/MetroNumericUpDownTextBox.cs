/*
 * An edit box owned by a MetroNumericUpDown. It filters keystrokes down to digits, a single
 * decimal separator and a minus sign, and writes the parsed text back into the owner's Value on
 * focus loss, Enter, Delete, or Tab when UpdateOnTab is set. While focused it shows the bare
 * number. On leaving focus it shows the formatted value with PostFix appended. Each write to Text
 * or Value that goes through the helpers saves the owner's Updating flag, sets it true, and
 * restores it in a finally block. Up and Down keys are not edited; they are raised as the UpArrow
 * and DownArrow events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Metro {
    [ToolboxItem(false), Browsable(false)]
    public class MetroNumericUpDownTextBox : TextBox {
        private const int WM_KEYDOWN = 0x0100;
        private const int VK_TAB = 0x09;
        private const int VK_ENTER = 0x0D;
        private const int VK_ESCAPE = 0x1B;
        private const int VK_DELETE = 0x2E;

        private readonly MetroNumericUpDown numericUpDown;

        /// <summary>
        /// Set by OnKeyDown and read by OnKeyPress for the same keystroke, so a rejected key's
        /// character is swallowed. It is reset at the start of every OnKeyDown.
        /// </summary>
        private bool nonNumberEntered = false;

        public MetroNumericUpDownTextBox(MetroNumericUpDown numericUpDown) {
            this.numericUpDown = numericUpDown;
            this.AccessibleName = "UpDownTextBox";
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.BorderStyle = BorderStyle.None;
            this.AutoSize = false;
            this.Dock = DockStyle.None;
            this.MaxLength = 14;
            this.Font = CreateFont();
            this.Text = "0";
        }

        protected virtual Font CreateFont() {
            return new DeviceIndependentFont(MetroTheme.Fontname, 14, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true);
        }

        /// <summary>
        /// Strips every occurrence of PostFix from the incoming text and appends it again only when
        /// the box is unfocused. With PostFix " kg", assigning "12 kg" stores "12" while focused
        /// and "12 kg" otherwise. Null or empty values, or an empty PostFix, are stored unchanged.
        /// </summary>
        public override string Text {
            get { return base.Text; }
            set {
                var text = value;
                if (!String.IsNullOrEmpty(text) && !String.IsNullOrEmpty(this.PostFix)) {
                    text = value.Replace(this.PostFix, "");
                    if (!this.Focused) {
                        text += this.PostFix;
                    }
                }
                base.Text = text;
            }
        }

        /// <summary>
        /// Reads always return the theme's label colour, whatever was assigned.
        /// </summary>
        public override Color ForeColor => MetroTheme.ColorTable.LabelTextColor;

        public override bool Multiline {
            // Always reports false; the setter still passes through to the base.
            get { return false; }
            set { base.Multiline = value; }
        }

        public event EventHandler UpArrow;
        public event EventHandler DownArrow;

        protected MetroNumericUpDown SpinButton => this.numericUpDown;

        /// <summary>
        /// Replaces the display text with the plain number, then selects it all so typing
        /// overwrites it.
        /// </summary>
        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);
            this.RemovePostFix();
            this.SelectAll();
        }

        /// <summary>
        /// UpdateValue must run before AddPostFix, because AddPostFix reformats from the owner's
        /// Value. When the owner is indeterminate, the text is left as it stands.
        /// </summary>
        protected override void OnLostFocus(EventArgs e) {
            base.OnLostFocus(e);
            if (!this.numericUpDown.Indeterminate) {
                this.UpdateValue();
                this.AddPostFix();
            }
        }

        /// <summary>
        /// The current Value is the starting point, so a failed parse leaves Value untouched. Empty
        /// text counts as "0", so clearing the box sets Value to 0. Any exception raised while
        /// parsing or assigning is swallowed.
        /// </summary>
        private void UpdateValue() {
            double number = this.numericUpDown.Value;
            try {
                var text = this.Text;
                if (string.IsNullOrEmpty(text))
                    text = "0";

                if (!String.IsNullOrEmpty(this.PostFix))
                    text = text.Replace(this.PostFix, "");

                if (double.TryParse(text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out number)) {
                    bool updating = this.numericUpDown.Updating;
                    this.numericUpDown.Updating = true;
                    try { this.numericUpDown.Value = number; } finally { this.numericUpDown.Updating = updating; }
                }
            }
            catch { }
        }

        protected override void OnTextChanged(EventArgs e) {
            // Any minus that is not at index 0 removes every minus in the text, the leading one
            // included. For example, "-1-2" becomes "12". The reassignment raises TextChanged
            // again, and that pass then finds no minus.
            if (this.Text.IndexOf("-", StringComparison.Ordinal) != -1 && this.Text.IndexOf("-", StringComparison.Ordinal) != 0)
                this.Text = this.Text.Replace("-", "");
            base.OnTextChanged(e);
        }

        protected override void OnKeyDown(KeyEventArgs e) {
            this.nonNumberEntered = false;
            // Only keys outside both digit ranges are examined here; digits always reach the base.
            if ((e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9)
                && (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)) {
                var decSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                // The separator key must match the culture's separator, or be the numpad Decimal
                // key. It is accepted only when DecimalPlaces > 0 and the text has no separator
                // yet, unless the existing separator is inside the selection that will be
                // replaced.
                if ((decSep == ",") && (e.KeyCode == Keys.Oemcomma)
                    || (decSep == ".") && (e.KeyCode == Keys.OemPeriod)
                    || (e.KeyCode == Keys.Decimal)) {
                    if (this.numericUpDown.DecimalPlaces > 0) {
                        if (Text.Contains(decSep, StringComparison.InvariantCulture) &&
                            !SelectedText.Contains(decSep, StringComparison.InvariantCulture))
                            this.nonNumberEntered = true;
                    }
                    else {
                        this.nonNumberEntered = true;
                    }
                }
                else if ((e.KeyCode == Keys.OemMinus) || (e.KeyCode == Keys.Subtract)) {
                    // Minus is accepted only when Minimum is negative and the text holds no minus
                    // yet. Its position is left to OnTextChanged.
                    if (this.numericUpDown.Minimum < 0) {
                        if (this.Text.IndexOf("-", StringComparison.Ordinal) != -1)
                            this.nonNumberEntered = true;
                    }
                    else {
                        this.nonNumberEntered = true;
                    }
                }
                else if (e.KeyCode == Keys.Up) {
                    this.nonNumberEntered = true;
                    UpArrow?.Invoke(this, null);
                }
                else if (e.KeyCode == Keys.Down) {
                    this.nonNumberEntered = true;
                    DownArrow?.Invoke(this, null);
                }
                else {
                    // Enter goes to the owner's DoKeyDown and then the base. The early return
                    // skips the indeterminate reset below.
                    if (e.KeyCode == Keys.Enter) {
                        this.nonNumberEntered = true;
                        this.numericUpDown.DoKeyDown(e);
                        base.OnKeyDown(e);
                        return;
                    }
                    // Delete is performed here rather than by the TextBox. It removes the
                    // selection, or one character at the caret when nothing is selected; for
                    // example, "123" with the caret at 1 becomes "13". It then commits to Value
                    // and restores the caret. Returning without calling base stops a second
                    // deletion.
                    if (e.KeyCode == Keys.Delete) {
                        var index = base.SelectionStart;
                        if (index >= 0 && index < this.Text.Length) {
                            if ((index + (this.SelectionLength == 0 ? 1 : this.SelectionLength)) <= this.Text.Length) {
                                this.Text = this.Text.Remove(index, this.SelectionLength == 0 ? 1 : this.SelectionLength);
                            }
                        }

                        this.UpdateValue();
                        if (index <= this.Text.Length)
                            base.SelectionStart = index;
                        return;
                    }
                    // Backspace and Ctrl combinations pass through; every other non-digit key is
                    // blocked.
                    if ((e.KeyCode != Keys.Back) && (!e.Control)) {
                        this.nonNumberEntered = true;
                    }
                }
            }
            // The first accepted key on an indeterminate control clears the flag and empties the
            // text, so typing starts fresh.
            if (!nonNumberEntered) {
                if (this.numericUpDown.Indeterminate) {
                    this.numericUpDown.Indeterminate = false;
                    this.Text = string.Empty;
                }
                base.OnKeyDown(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e) {
            // Marking the event handled stops the TextBox from inserting the character of a key
            // that OnKeyDown rejected.
            if (this.nonNumberEntered)
                e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnMouseEnter(EventArgs e) {
            base.OnMouseEnter(e);
            // The parent repaints whenever the pointer enters or leaves, which changes InControl.
            this.Parent?.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            this.Parent?.Invalidate();
        }

        private string postfix=string.Empty;
        /// <summary>
        /// Removes the old suffix from the current text, then appends the new one through the Text
        /// setter. That setter strips it again while focused. Setting the same value does nothing.
        /// </summary>
        public string PostFix {
            set {
                if (this.postfix != value) {
                    string text = this.Text;
                    if (!string.IsNullOrEmpty(this.postfix))
                        text = text.Replace(this.postfix, string.Empty);
                    this.postfix = value;
                    this.Text = text + this.postfix;
                }
            }
            get { return this.postfix; }
        }

        public bool InControl => this.IsMouseInControl || this.Focused;

        /// <summary>
        /// Asks Win32 which window lies under the cursor. It is true only when that window is this
        /// text box's own handle.
        /// </summary>
        private bool IsMouseInControl {
            get {
                var ptr = user32.WindowFromPoint(new POINT(MousePosition));
                return (ptr == this.Handle);
            }
        }

        public string DisplayFormat { get; set; }

        /// <summary>
        /// Builds the unfocused text. A DisplayFormat wins. Otherwise "0." is padded to
        /// DecimalPlaces + 2 characters, so DecimalPlaces 2 gives "0.##" and 3.5 shows as "3.5".
        /// With AlwaysShowDecimals, a whole value still uses '#', so 3.0 shows as "3", while 3.25
        /// uses "0.00". Text that ends in the separator, or whose separator sits at Length -
        /// DecimalPlaces (for example "3.5" with 2 places), is returned as typed and without the
        /// suffix.
        /// </summary>
        private string DisplayText {
            get {
                var text = this.Text;
                const string format = "0.";
                var number = this.numericUpDown.Value;
                if (text.Length == 0) {
                    text = number.ToString(CultureInfo.CurrentCulture);
                }
                if (!string.IsNullOrEmpty(this.DisplayFormat)) {
                    text = number.ToString(this.DisplayFormat, CultureInfo.CurrentCulture);
                }
                else if (!this.numericUpDown.AlwaysShowDecimals) {
                    text = number.ToString(format.PadRight(this.numericUpDown.DecimalPlaces + 2, '#'),
                      CultureInfo.CurrentCulture);
                }
                else {
                    var decSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                    if (text.IndexOf(decSep, StringComparison.CurrentCulture) == (text.Length - 1))
                        return text;
                    if (this.numericUpDown.Value - (int)(this.numericUpDown.Value) == 0.0) {
                        text = number.ToString(format.PadRight(this.numericUpDown.DecimalPlaces + 2, '#'),
                          CultureInfo.CurrentCulture);
                    }
                    else {
                        var pos = text.IndexOf(decSep, StringComparison.CurrentCulture);
                        if (pos != -1 && (pos == (text.Length - this.numericUpDown.DecimalPlaces)))
                            return text;
                        text = number.ToString(format.PadRight(this.numericUpDown.DecimalPlaces + 2, '0'),
                          CultureInfo.CurrentCulture);
                    }
                }
                return text + this.postfix;
            }
        }

        /// <summary>
        /// Puts the plain '#'-padded number in the box, or empties it when the owner is
        /// indeterminate. The result carries no PostFix.
        /// </summary>
        private void RemovePostFix() {
            const string format = "0.";

            bool updating = this.numericUpDown.Updating;
            this.numericUpDown.Updating = true;
            try {
                if (this.numericUpDown.Indeterminate) {
                    this.Text = string.Empty;
                    return;
                }
                this.Text = numericUpDown.Value.ToString(format.PadRight(numericUpDown.DecimalPlaces + 2, '#'), CultureInfo.CurrentCulture);
            } finally { this.numericUpDown.Updating = updating; }
        }

        /// <summary>
        /// DisplayText may already end in PostFix, so the suffix is stripped before it is appended
        /// once. If the box is still focused, the Text setter drops the suffix again.
        /// </summary>
        private void AddPostFix() {
            var text = this.DisplayText;
            if (!String.IsNullOrEmpty(this.PostFix))
                text = text.Replace(this.PostFix, string.Empty);
            bool updating = this.numericUpDown.Updating;
            this.numericUpDown.Updating = true;
            try { this.Text = text + this.PostFix; } finally { this.numericUpDown.Updating = updating; }
        }

        /// <summary>
        /// Goes through the Text setter, so the suffix appears only when the box is unfocused.
        /// </summary>
        public void UpdateText() {
            this.Text = this.DisplayText;
        }

        /// <summary>
        /// Escape is consumed only when the owner's DoEscape returns true. Tab commits only when
        /// UpdateOnTab is set and is never consumed. Enter commits and reformats, then continues to
        /// the base.
        /// </summary>
        public override bool PreProcessMessage(ref Message msg) {
            if (msg.Msg == WM_KEYDOWN) {
                if ((int)msg.WParam.ToInt64() == VK_ESCAPE) {
                    if (numericUpDown?.DoEscape() == true) {
                        return true;
                    }
                }
                if ((int)msg.WParam.ToInt64() == VK_TAB) {
                    if (numericUpDown?.UpdateOnTab == true) {
                        UpdateValue();
                    }
                }
                if ((int)msg.WParam.ToInt64() == VK_ENTER) {
                    UpdateValue();
                    AddPostFix();
                }
                else if ((int)msg.WParam.ToInt64() == VK_DELETE) {
                    OnKeyDown(new KeyEventArgs(Keys.Delete));
                    return true;
                }
            }
            return base.PreProcessMessage(ref msg);
        }
    }
}
