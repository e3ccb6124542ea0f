/*
 * Text box that edits the number behind its owning SpinButtonEx. OnKeyDown filters keystrokes and
 * OnKeyPress drops the rejected characters through the nonNumberEntered flag; Up, Down and Enter
 * are handed to the owner. Text becomes Value on focus loss or Enter through UpdateValue, and
 * Value becomes text through DisplayText and UpdateText. The postfix shows only while unfocused:
 * gaining focus writes the bare number, and losing it appends the postfix again. Every write the
 * box makes on its own raises the owner's Updating flag and restores it afterwards, so the owner's
 * Value setter does not rewrite the text mid-edit.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms
{
    [ToolboxItem(false)]
    [Browsable(false)]
    public class SpinTextBox : TextBox
    {
        /// <summary>
        /// Owner supplied at construction; range, decimals and Value are all read from it.
        /// </summary>
        private readonly SpinButtonEx spinbuttonex;
        /// <summary>
        /// Unit text appended after the number; empty means none.
        /// </summary>
        string postfix = string.Empty;
        /// <summary>
        /// Set by OnKeyDown for keys that must not produce a character and read by the following
        /// OnKeyPress to swallow it.
        /// </summary>
        private bool nonNumberEntered;
        public event EventHandler UpArrow;
        public event EventHandler DownArrow;

        protected override void OnBackColorChanged(System.EventArgs e)
        {
            base.OnBackColorChanged(e);
        }

        protected SpinButtonEx SpinButton
        {
            get { return spinbuttonex; }
        }

        /// <summary>
        /// Turns on double buffering and redraw on resize for the box.
        /// </summary>
        public SpinTextBox(SpinButtonEx spinbuttonex)
        {
            this.spinbuttonex = spinbuttonex;
            AccessibleName = "SpinTextBox";
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }
        /// <summary>
        /// Every assignment, including those from the owner, passes through FormatText.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = FormatText(value); }
        }
        /// <summary>
        /// Removes every postfix occurrence and re-appends one only when unfocused. With postfix "
        /// kg", "5 kg" becomes "5" while focused and stays "5 kg" otherwise. Empty input is
        /// returned unchanged.
        /// </summary>
        protected virtual string FormatText(string val)
        {
            string format = val;
            if (!string.IsNullOrEmpty(format) && !string.IsNullOrEmpty(PostFix))
            {
                format = val.Replace(PostFix, "");
                if (!Focused) format += PostFix;
            }
            return format;
        }
        /// <summary>
        /// On focus the postfix is removed and the number rewritten for editing, then selected so
        /// typing replaces it.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            RemovePostFix();
            SelectAll();
        }

        /// <summary>
        /// Commits the typed number before the postfix is added back.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            UpdateValue();
            AddPostFix();
        }
        /// <summary>
        /// Parses the text as a float with the current culture, treating empty text as 0. On
        /// success the owner's Value is set with Updating raised, so the setter skips rewriting the
        /// text and the typed text stays; out-of-range numbers are still clamped by the setter.
        /// Unparsable text leaves Value unchanged.
        /// </summary>
        void UpdateValue()
        {
            //value will have trailing format
            double doublevalue = spinbuttonex.Value;

            try
            {
                string value = Text;
                if (string.IsNullOrEmpty(value))
                {
                    value = "0";
                }
                if (double.TryParse(value, NumberStyles.Float,
                  NumberFormatInfo.CurrentInfo, out doublevalue))
                {
                    bool update = spinbuttonex.Updating;
                    spinbuttonex.Updating = true;
                    try
                    {
                        spinbuttonex.Value = doublevalue;
                    }
                    finally
                    {
                        spinbuttonex.Updating = update;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Always reports single-line.
        /// </summary>
        public override bool Multiline
        {
            get { return false; }
            set
            {
                base.Multiline = value;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // strip out minuses that are not leading
            if (Text.IndexOf("-", StringComparison.Ordinal) != -1 && Text.IndexOf("-", StringComparison.Ordinal) != 0)
            {
                Text = Text.Replace("-", "");
            }
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Digits always pass. The decimal separator passes only when DecimalPlaces &gt; 0 and the
        /// text has none yet; a minus passes only when Minimum &lt; 0 and the text has none yet.
        /// Backspace passes, and any other key is marked so OnKeyPress drops its character.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            nonNumberEntered = false;

            if ((e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9) &&
                 (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9))
            {
                // Oemcomma or OemPeriod count only when they match the current culture's
                // separator; the keypad Decimal key always counts.
                if ((CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," &&
                     e.KeyCode == Keys.Oemcomma) ||
                    (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "." &&
                     e.KeyCode == Keys.OemPeriod) || e.KeyCode == Keys.Decimal)
                {
                    if (spinbuttonex.DecimalPlaces > 0)
                    {
                        if (Text.IndexOf(
                          CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                          StringComparison.CurrentCulture) != -1)
                        {
                            nonNumberEntered = true;
                        }
                        // else allow
                    }
                    else
                    {
                        nonNumberEntered = true;
                    }
                }
                else if (e.KeyCode == Keys.OemMinus ||
                         e.KeyCode == Keys.Subtract)
                {
                    if (spinbuttonex.Minimum < 0)
                    {
                        if (Text.IndexOf("-", StringComparison.Ordinal) != -1)
                        {
                            nonNumberEntered = true;
                        }
                        // else allow
                    }
                    else
                    {
                        nonNumberEntered = true;
                    }
                }
                else if (e.KeyCode == Keys.Up)
                {
                    nonNumberEntered = true;
                    if (UpArrow != null) UpArrow(this, null);
                }
                else if (e.KeyCode == Keys.Down)
                {
                    nonNumberEntered = true;
                    if (DownArrow != null) DownArrow(this, null);
                }
                else if (e.KeyCode == Keys.Enter)
                {
                    nonNumberEntered = true;
                    spinbuttonex.DoKeyDown(e);
                    base.OnKeyDown(e);
                    return;
                }
                else if (e.KeyCode == Keys.Delete)
                {
                    int pos = SelectionStart;
                    if (pos >= 0 && pos < Text.Length)
                    {
                        int selectlength =
                          SelectionLength + (SelectionLength == 0 ? 1 : 0);
                        if (pos + selectlength <= Text.Length)
                        {
                            Text = Text.Remove(pos, selectlength);
                        }
                    }
                    UpdateValue();
                    if (pos <= Text.Length)
                    {
                        SelectionStart = pos;
                    }
                    return;
                }
                else if (e.KeyCode != Keys.Back)
                {
                    nonNumberEntered = true;
                }
            }
            if (!nonNumberEntered)
            {
                base.OnKeyDown(e);
            }
        }
        /// <summary>
        /// Suppresses the character of any key that OnKeyDown rejected.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (nonNumberEntered)
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
        /// <summary>
        /// The pointer entering or leaving repaints the owner so its hover color follows.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Parent?.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Parent?.Invalidate();
        }

        public string PostFix
        {
            get
            {
                return postfix;
            }
            // Strips the old postfix from the current text and appends the new one; the Text
            // setter then drops it again while focused.
            set
            {
                if (postfix != value)
                {
                    string text = Text;
                    if (!string.IsNullOrEmpty(postfix))
                    {
                        text = text.Replace(postfix, string.Empty);
                    }
                    postfix = value;
                    Text = text + postfix;
                }
            }
        }

        /// <summary>
        /// Counts as inside when the pointer is over the box or the box has focus; the owner uses
        /// this for its hover color.
        /// </summary>
        public bool InControl
        {
            get
            {
                return IsMouseInControl || Focused;
            }
        }
        /// <summary>
        /// Compares the window directly under the cursor with this box's handle, so a pointer over
        /// the owner or another child counts as outside. Reading Handle creates the handle if it
        /// does not exist yet.
        /// </summary>
        bool IsMouseInControl
        {
            get
            {
                var wHandle = user32.WindowFromPoint(new POINT(Control.MousePosition));
                var cHandle = Handle;
                return wHandle == cHandle;
            }
        }
        /// <summary>
        /// Rewrites the value without postfix or trailing zeros for editing. The format "0." is
        /// padded with '#' to DecimalPlaces + 2 characters, so 2 decimals give "0.##": 3.50 shows
        /// as "3.5" and 3 as "3". Indeterminate shows an empty box.
        /// </summary>
        protected virtual void RemovePostFix()
        {
            string format = "0.";

            bool hadupdating = spinbuttonex.Updating;
            spinbuttonex.Updating = true;
            try
            {
                if (spinbuttonex.Indeterminate)
                {
                    Text = string.Empty;
                    return;
                }

                Text = spinbuttonex.Value.ToString(format.PadRight(
                  spinbuttonex.DecimalPlaces + 2, '#'), CultureInfo.CurrentCulture);
            }
            finally
            {
                spinbuttonex.Updating = hadupdating;
            }
        }
        /// <summary>
        /// DisplayText already ends with the postfix, so it is stripped first and appended once.
        /// </summary>
        protected virtual void AddPostFix()
        {
            string displaytext = DisplayText;

            if (!string.IsNullOrEmpty(PostFix))
            {
                displaytext = displaytext.Replace(PostFix, string.Empty);
            }
            bool update = spinbuttonex.Updating;
            spinbuttonex.Updating = true;
            try
            {
                Text = displaytext + PostFix;
            }
            finally
            {
                spinbuttonex.Updating = update;
            }
        }
        /// <summary>
        /// When set, this numeric format string is passed to double.ToString and overrides all
        /// other formatting in DisplayText.
        /// </summary>
        public string DisplayFormat { get; set; }
        /// <summary>
        /// Builds the text for the owner's Value; DisplayFormat takes precedence. With
        /// AlwaysShowDecimals off, the value uses "0.##"-style optional digits. Otherwise whole
        /// numbers also drop their decimals, while fractional values get fixed zeros: with 2
        /// decimals 3.5 shows "3.50". The postfix is appended to each result.
        /// </summary>
        string DisplayText
        {
            get
            {
                string text = Text;
                string format = "0.";
                double value = spinbuttonex.Value;

                if (text.Length == 0)
                {
                    text = value.ToString(CultureInfo.CurrentCulture);
                }

                if (!string.IsNullOrEmpty(DisplayFormat))
                {
                    text = value.ToString(DisplayFormat, CultureInfo.CurrentCulture);
                }
                else if (spinbuttonex.AlwaysShowDecimals == false)
                {
                    text = value.ToString(format.PadRight(
                    spinbuttonex.DecimalPlaces + 2, '#'), CultureInfo.CurrentCulture);
                }
                else
                {
                    string decimalsep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                    // Text ending in the decimal separator, such as "3." while typing, is returned
                    // unchanged and without the postfix.
                    if (text.IndexOf(decimalsep, StringComparison.CurrentCulture) == text.Length - 1)
                    {
                        return text;
                    }
                    // Truncating through int leaves no remainder only for whole numbers: 3.0 - 3 =
                    // 0, while 3.5 - 3 = 0.5.
                    if (spinbuttonex.Value - (int)spinbuttonex.Value == 0)
                    {
                        text = value.ToString(format.PadRight(
                            spinbuttonex.DecimalPlaces + 2, '#'), CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        // The value decides the digits, so text typed with fewer decimals or
                        // left over from before a spin shows the value in full.
                        text = value.ToString(format.PadRight(
                            spinbuttonex.DecimalPlaces + 2, '0'), CultureInfo.CurrentCulture);
                    }
                }
                return text + postfix;
            }
        }
        /// <summary>
        /// Rewrites the text from Value; FormatText then keeps the postfix only while unfocused.
        /// </summary>
        public void UpdateText()
        {
            Text = DisplayText;
        }

        /// <summary>
        /// Runs before normal key dispatch. Escape is consumed only when the owner restored its
        /// saved value. Enter commits and reformats but is still passed on. Delete is routed to
        /// OnKeyDown's own deletion and consumed, so default handling does not delete a second
        /// time.
        /// </summary>
        public override bool PreProcessMessage(ref Message msg)
        {
            Keys keys = (Keys)msg.WParam.ToInt64();
            if (msg.Msg == user32.WM_KEYDOWN &&
                keys == Keys.Escape &&
                spinbuttonex != null &&
                spinbuttonex.DoEscape())
            {
                return true;
            }
            if (msg.Msg == user32.WM_KEYDOWN &&
                (keys == Keys.Return || keys == Keys.Enter))
            {
                UpdateValue();
                AddPostFix();
            }
            if (msg.Msg == user32.WM_KEYDOWN && keys == Keys.Delete)
            {
                OnKeyDown(new KeyEventArgs(Keys.Delete));
                return true;
            }
            return base.PreProcessMessage(ref msg);
        }
    }
}
