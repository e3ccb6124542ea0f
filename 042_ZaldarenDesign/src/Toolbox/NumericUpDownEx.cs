namespace Zaldaren.Design.Toolbox
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Zaldaren.Configuration;
    using Zaldaren.Design.Properties;
    using Zaldaren.Runtime.InteropServices;
    using Zaldaren.Windows.Forms;
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// Class for a numeric up down control.
    /// </summary>
    public sealed class NumericUpDownEx : NumericUpDown, IToolTipControl
    {
        /// <summary>
        /// Win32 constants: first child window, the window style index, the tab stop style bit, and
        /// the two messages handled in WndProc.
        /// </summary>
        private const int GW_CHILD = 5;
        private const int GWL_STYLE = -16;
        private const int WS_TABSTOP = 0x00010000;
        private const int WM_PARENTNOTIFY = 0x0210;
        private const int WM_NCMOUSELEAVE = 0x02A2;

        /// <summary>
        /// Cached handle of the inner edit box; zero until it is found through a parent notify
        /// message or ControlHandle.
        /// </summary>
        private nint textboxhandle = IntPtr.Zero;
        private string tooltip = string.Empty;
        /// <summary>
        /// Default tooltip format that receives Minimum and Maximum when no error message is
        /// pending.
        /// </summary>
        private string tooltipFormat = Resources.ValueBetweenXtoY;

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericUpDownEx"/> class.
        /// </summary>
        public NumericUpDownEx()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether decimal separators is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if [decimal separator]; otherwise, <c>false</c>.
        /// </value>
        public bool DecimalSeparator
        {
            get;
            set;
        }

        /// <summary>
        /// Raises the KeyPress event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.KeyPressEventArgs"/> that contains the event data.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // In the designer keys pass straight to the base control with no filtering or tooltip.
            if (IDE.DesignMode)
            {
                base.OnKeyPress(e);
                return;
            }

            // Each key press first clears any earlier error so the tooltip falls back to the range
            // text.
            tooltip = string.Empty;
            ZaldarenApplication.ToolTipProvider.Hide();
            System.Globalization.NumberFormatInfo numberFormat = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            String decimalSeparator = numberFormat.NumberDecimalSeparator;
            String thousandsSeparator = numberFormat.NumberGroupSeparator;
            String negativeSign = numberFormat.NegativeSign;
            // The separator and sign checks compare against culture strings, so a separator longer
            // than one character never matches a single key.
            String keyInput = e.KeyChar.ToString();

            if (Char.IsDigit(e.KeyChar))
            {
                // Digits are OK
            }
            else if ((keyInput == decimalSeparator) && DecimalSeparator)
            {
                // Decimal separator is OK
            }
            else if ((keyInput == thousandsSeparator) && ThousandsSeparator)
            {
                // Thousands separator is OK
            }
            else if ((keyInput == negativeSign) && (base.Minimum >= 0))
            {
                e.Handled = true;
                tooltip = Resources.NumericValueMustBePositive;
                ZaldarenApplication.ToolTipProvider.Activate(this);
                // Beep for non digits
                user32.MessageBeep(0x00000040);
                return;
            }
            else if (keyInput == negativeSign)
            {
                // Negative sign is OK
            }
            else if (e.KeyChar == 8)
            {
                // Backspace
            }
            else
            {
                // Marking the key handled stops the character from reaching the text box.
                e.Handled = true;
                tooltip = Resources.OnlyNumericValues;
                ZaldarenApplication.ToolTipProvider.Activate(this);
                // Beep for non digits
                user32.MessageBeep(0x00000040);
                return;
            }

            // Only accepted keys reach the base handler.
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Processes and validates the current text in the up-down control's text box.
        /// </summary>
        protected override void ValidateEditText()
        {
            base.ValidateEditText();
        }

        /// <summary>
        /// Gets a control specific handle.
        /// </summary>
        /// <value>
        /// The control handle.
        /// </value>
        public nint ControlHandle
        {
            get
            {
                // If no parent notify message has supplied the edit box yet, the first child
                // window is looked up and cached.
                if (textboxhandle == IntPtr.Zero)
                {
                    textboxhandle = user32.GetWindow(Handle, GW_CHILD);
                }

                return textboxhandle;
            }
        }

        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        /// <value>
        /// The tool tip.
        /// </value>
        public string ToolTip
        {
            get
            {
                // An empty message means no key was refused, so the tooltip shows the allowed
                // range.
                if (string.IsNullOrEmpty(tooltip))
                {
                    return string.Format(ToolTipFormat, base.Minimum, base.Maximum);
                }

                return tooltip;
            }
        }

        /// <summary>
        /// Gets or sets the tool tip format.
        /// </summary>
        /// <value>
        /// The tool tip format.
        /// </value>
        public string ToolTipFormat
        {
            get
            {
                return tooltipFormat;
            }

            set
            {
                tooltipFormat = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether F1 help is shown in the tool tip. Always false.
        /// </summary>
        public bool ShowF1
        {
            // This control never offers F1 help in its tooltip.
            get { return false; }
        }

        /// <summary>
        /// Gets the bounds.
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        Rectangle IToolTipControl.GetBounds(Rectangle bounds)
        {
            // The tooltip uses the bounds it is given, unchanged.
            return bounds;
        }

        private void WMParentNotify(ref Message m)
        {
            // A low word of 1 in the notify parameter marks a child being created; only the first
            // one with the tab stop style is taken as the edit box.
            if (gdi32.LoWord(m.WParam) == 1 && textboxhandle == IntPtr.Zero)
            {
                nint windowLong = user32.GetWindowLongPtr(m.LParam, GWL_STYLE);
                if ((windowLong & WS_TABSTOP) > 0)
                {
                    textboxhandle = m.LParam;
                    // Registers the control with the tooltip provider once the edit box is known.
                    ZaldarenApplication.ToolTipProvider.SetToolTip(this, string.Empty, false);
                }
            }
        }

        private void WMNCMouseLeave(ref Message m)
        {
            // Clears the tooltip when the mouse leaves the non-client area.
            ZaldarenApplication.ToolTipProvider.SetToolTip(this, string.Empty, false);
        }

        /// <summary>
        /// Override the WndProc method to capture messages that are not raised as events.
        /// </summary>
        /// <param name="m">The windows message.</param>
        protected override void WndProc(ref Message m)
        {
            // The base control handles every message first; the extra handling below only adds to
            // it.
            base.WndProc(ref m);

            if (IDE.DesignMode)
            {
                return;
            }

            switch (m.Msg)
            {
                case WM_PARENTNOTIFY:
                    WMParentNotify(ref m);
                    break;

                case WM_NCMOUSELEAVE:
                    WMNCMouseLeave(ref m);
                    break;
            }
        }
    }
}
