/*
 * Numeric spin control built from a borderless SpinTextBox and two ArrowButtons that it creates,
 * positions and owns. The double Value is the single source of truth: arrow clicks, Up/Down keys,
 * leaving focus and Escape all change the number through the Value setter. That setter clamps to
 * Minimum..Maximum, raises ValueChanged on a real change and asks the text box to reformat. The
 * Updating flag is shared with SpinTextBox, so text the box writes itself does not loop back
 * through parsing. Painting fills the control with one state-dependent color and pushes that color
 * to the text box so the parts look like one field.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms
{
    [ToolboxItem(true)]
    [Browsable(true)]
    public class SpinButtonEx : BaseButton, ISupportInitialize
    {
        /// <summary>
        /// Width in pixels of the arrow column; layout reserves it at the right edge, inside a
        /// 1-pixel frame margin.
        /// </summary>
        protected const int const_buttonswidth = 17;
        SpinTextBox textbox;
        protected ArrowButton upbtn;
        protected ArrowButton downbtn;
        /// <summary>
        /// Color last computed by DoDraw; stays Empty until the first paint.
        /// </summary>
        Color filledcolor = Color.Empty;

        protected override void OnPaint(PaintEventArgs e)
        {
            DoDraw(e);
        }
        [Browsable(false),
        DesignerSerializationVisibility(
            DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.TextBox TextBox
        {
            get { return textbox; }
        }
        public void DoKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }
        protected virtual SpinTextBox CreateTextBox()
        {
            return new SpinTextBox(this);
        }
        private double min;
        private double max = 100;
        private double inc = 1;
        private double val = 0;
        /// <summary>
        /// While true the text box shows indeterminateText instead of a number; any assignment to
        /// Value sets it back to false.
        /// </summary>
        protected bool indeterminate = false;
        protected string indeterminateText = string.Empty;
        private int decimals = 2;
        public bool alwaysshowdecimals = true;
        /// <summary>
        /// Guards the Value setter against re-entering textbox.UpdateText; SpinTextBox also sets it
        /// through Updating around its own writes to Text.
        /// </summary>
        private bool updating;
        /// <summary>
        /// Value captured when the text box gains focus and restored by DoEscape; PositiveInfinity
        /// means nothing is saved.
        /// </summary>
        double lastvalue = double.PositiveInfinity;
        /// <summary>
        /// Creates the text box first, then the two buttons, splitting the client height between
        /// them. At the default 65x22 size each half is (22-2)/2 = 10 pixels: the up button sits at
        /// top 1 and the down button at top 22-1-10 = 11, both at left 65-17-1 = 47. UpdateLayOut
        /// runs last because the text box geometry is set there.
        /// </summary>
        public SpinButtonEx() : base()
        {
            TabStop = true;
            FlatStyle = FlatStyle.Flat;
            textbox = CreateTextBox();
            textbox.Parent = this;
            textbox.BorderStyle = BorderStyle.None;
            textbox.AutoSize = false;
            textbox.Dock = DockStyle.None;
            // Limits typed input to 14 characters.
            textbox.MaxLength = 14;
            textbox.Text = "0";
            textbox.UpArrow += new EventHandler(textbox_UpArrow);
            textbox.DownArrow += new EventHandler(textbox_DownArrow);
            textbox.Enter += new EventHandler(textbox_Enter);
            textbox.Leave += new EventHandler(textbox_Leave);
            textbox.TextChanged += new EventHandler(textbox_TextChanged);

            textbox.KeyUp += textbox_KeyUp;
            textbox.SizeChanged += new EventHandler(textbox_SizeChanged);

            int height = (Height - 2) / 2;
            int top = 1;
            int left = Width - const_buttonswidth - 1;
            upbtn = CreateArrowButton(height, top, left, true);
            upbtn.Click += new EventHandler(upbtn_Click);
            upbtn.Leave += new EventHandler(upbtn_Leave);
            upbtn.Move += new EventHandler(upbtn_Move);

            top = Height - 1 - height;
            downbtn = CreateArrowButton(height, top, left, false);
            downbtn.Click += new EventHandler(downbtn_Click);
            downbtn.Leave += new EventHandler(downbtn_Leave);
            downbtn.Move += new EventHandler(downbtn_Move);

            BackColor = ZaldarenColors.ControlBackColor;
            UpdateLayOut();
        }
        /// <summary>
        /// Factory hook so subclasses can supply their own arrow buttons; it receives the height,
        /// top, left and direction computed in the constructor.
        /// </summary>
        protected virtual ArrowButton CreateArrowButton(int h, int t, int l, bool isUp)
        {
            return new ArrowButton(this, const_buttonswidth, h, t, l, isUp);
        }

        /// <summary>
        /// Moving either button re-runs layout, which pins the buttons back to the right edge.
        /// </summary>
        void downbtn_Move(object sender, EventArgs e)
        {
            UpdateLayOut();
        }
        void upbtn_Move(object sender, EventArgs e)
        {
            UpdateLayOut();
        }

        /// <summary>
        /// AutoSize is off, so any height change of the text box is overridden to keep it 8 pixels
        /// shorter than the control, matching UpdateLayOut.
        /// </summary>
        void textbox_SizeChanged(object sender, EventArgs e)
        {
            textbox.Height = Height - 8;

        }

        /// <summary>
        /// Re-raises key releases from the text box as this control's KeyUp.
        /// </summary>
        void textbox_KeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        /// <summary>
        /// Always reports Flat; assignments are ignored.
        /// </summary>
        public FlatStyle FlatStyle
        {
            get { return FlatStyle.Flat; }
            set { }
        }
        /// <summary>
        /// Focus that lands on the control itself is passed on to the text box, unless a child
        /// already holds it.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (!ContainsFocus)
                textbox.Focus();
        }
        /// <summary>
        /// Each child is disposed after the base and its field nulled, so later code that checks
        /// for null skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (textbox != null)
                {
                    textbox.Dispose();
                    textbox = null;
                }
                if (upbtn != null)
                {
                    upbtn.Dispose();
                    upbtn = null;
                }
                if (downbtn != null)
                {
                    downbtn.Dispose();
                    downbtn = null;
                }
            }
        }
        [DesignerSerializationVisibility(
            DesignerSerializationVisibility.Hidden)]
        public Color FilledColor
        {
            get { return filledcolor; }
        }


        /// <summary>
        /// Uses the window color when enabled and the control back color when disabled. The hover
        /// color overrides both while IsMouseInControlOrChildren is true, which includes the text
        /// box having focus.
        /// </summary>
        protected virtual Color CalcBackColor()
        {
            Color backcolor =
            Enabled ? SystemColors.Window : ZaldarenColors.ControlBackColor;
            if (IsMouseInControlOrChildren)
            {
                backcolor = ZaldarenColors.ControlHoverBackColor;
            }
            return backcolor;
        }


        /// <summary>
        /// Computes the fill color, hands it to the text box and refreshes all three parts so they
        /// match. It then fills the clip area and draws a one-pixel frame. The frame rectangle is
        /// one pixel smaller in each dimension because DrawRectangle includes its right and bottom
        /// edges; for 65x22 it covers x 0..64 and y 0..21.
        /// </summary>
        protected virtual void DoDraw(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // In design mode the fill is white regardless of state.
            filledcolor = Zaldaren.Configuration.IDE.DesignMode ? Color.White : CalcBackColor();

            if (textbox != null)
            {
                textbox.BackColor = filledcolor;
                textbox.Refresh();
            }
            upbtn?.Refresh();
            downbtn?.Refresh();

            using (SolidBrush solidbrush = new SolidBrush(filledcolor))
                g.FillRectangle(solidbrush, e.ClipRectangle);

            using (Pen pen = new Pen(FrameColor()))
            {
                Rectangle clientrect = ClientRectangle;
                g.DrawRectangle(pen, new Rectangle(clientrect.X, clientrect.Y, clientrect.Width - 1, clientrect.Height - 1));
            }

        }
        public virtual Color FrameColor()
        {
            return Zaldaren.Configuration.IDE.DesignMode ? Color.Gray : ZaldarenColors.ControlFrameColor;
        }

        protected override Size DefaultSize
        {
            get { return new Size(65, 22); }
        }
        /// <summary>
        /// Size and font changes both re-run layout and repaint, so the text box and buttons follow
        /// the new bounds.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateLayOut();
            Invalidate();
        }
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            UpdateLayOut();
            Invalidate();
        }
        /// <summary>
        /// Repaints so the hover color is dropped.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Invalidate();
        }

        /// <summary>
        /// Commits the typed text before base raises Leave, so Leave handlers see the final Value.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            DoUpdate();
            base.OnLeave(e);
        }
        private void textbox_TextChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Indeterminate restores the placeholder text. Empty text re-assigns the current value,
        /// which rewrites the text from it. Any other text is parsed by ValidateTextBox.
        /// </summary>
        protected virtual void DoUpdate()
        {
            if (Indeterminate)
            {
                textbox.Text = indeterminateText;
            }
            else if (textbox.Text.Length == 0)
            {
                Value = val;
            }
            else
            {
                ValidateTextBox();
            }
            Invalidate();
        }
        [Browsable(false)]
        public bool IsInControl
        {
            get { return IsMouseInControlOrChildren; }
        }

        [DesignerSerializationVisibility(
            DesignerSerializationVisibility.Visible)]
        public string PostFix
        {
            // Without a text box (after Dispose) the postfix reads as empty and writes are
            // dropped.
            get { return textbox == null ? string.Empty : textbox.PostFix; }
            set
            {
                if (textbox == null)
                {
                    return;
                }

                textbox.PostFix = value;
            }
        }

        /// <summary>
        /// Neither bound is checked against the other or against the current Value; the range is
        /// applied only on the next Value assignment.
        /// </summary>
        [DefaultValue(0f),
        DesignerSerializationVisibility(
            DesignerSerializationVisibility.Visible)]
        public double Minimum
        {
            get { return min; }
            set { min = value; }
        }

        [DefaultValue(100f),
        DesignerSerializationVisibility(
            DesignerSerializationVisibility.Visible)]
        public double Maximum
        {
            get { return max; }
            set { max = value; }
        }

        [DefaultValue(1f),
        DesignerSerializationVisibility(
            DesignerSerializationVisibility.Visible)]
        public double Increment
        {
            get { return inc; }
            set { inc = value; }
        }

        [DefaultValue(2),
        DesignerSerializationVisibility(
            DesignerSerializationVisibility.Visible)]
        public int DecimalPlaces
        {
            get { return decimals; }
            set
            {
                decimals = value;
                // With zero decimals the increment is rounded to a whole number, falling back to 1
                // when that gives 0: 0.25 becomes 1 and 2.6 becomes 3. Re-assigning Value then
                // reformats the text with the new digit count.
                if (decimals == 0)
                {
                    double newincrement = Math.Round(Increment, value);
                    Increment = newincrement == 0 ? 1 : newincrement;
                }
                Value = Value;
            }
        }

        /// <summary>
        /// Converts between float and the stored double, so every float assignment goes through the
        /// same range check.
        /// </summary>
        public float ValueAsFloat
        {
            get { return Convert.ToSingle(Value); }
            set { Value = Convert.ToDouble(value); }
        }
        /// <summary>
        /// Returns the text as displayed, including any postfix, not a freshly formatted Value.
        /// </summary>
        public string AsFormattedString
        {
            get
            {
                return textbox.Text;
            }
        }
        protected virtual void NotifyValueChanged()
        {
            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }
        [DefaultValue(0f),
        DesignerSerializationVisibility(
            DesignerSerializationVisibility.Visible)]
        public double Value
        {
            get { return val; }
            // Out-of-range input shows the range tooltip and is clamped: above Maximum gives
            // Maximum and below Minimum gives Minimum. NaN keeps the previous value, because both
            // comparisons are false for it. With range 0..100, assigning 150 stores 100.
            // ValueChanged fires only when the stored value differs, but every assignment
            // reformats the text and clears Indeterminate, which is why Value = Value is used
            // elsewhere to refresh the display.
            set
            {
                if (!IsValidValue(value))
                {
                    OutOfRange();
                    value = GetValidValue(value, val);
                }

                bool notify = val != value;
                val = value;
                if (notify) NotifyValueChanged();
                if (textbox != null)
                {
                    // Skipped while Updating is set, so text that SpinTextBox is committing is not
                    // overwritten.
                    if (!updating)
                    {
                        updating = true;
                        try
                        {
                            textbox.UpdateText();
                        }
                        finally
                        {
                            updating = false;
                        }
                    }
                    Indeterminate = false;

                    // Without an explicit Tooltip, the tooltip mirrors the formatted text.
                    if (Zaldaren.Configuration.IDE.DesignMode == false
                         && ToolTipProvider != null
                         && string.IsNullOrWhiteSpace(Tooltip))
                    {
                        ToolTipProvider.SetToolTip(this, textbox.Text, false);
                    }
                }
            }
        }
        /// <summary>
        /// Clamps to the bound that was crossed; falls through to validValue only when invalidValue
        /// crosses neither bound, which after IsValidValue means NaN.
        /// </summary>
        double GetValidValue(double invalidValue, double validValue)
        {
            if (invalidValue > Maximum) return Maximum;
            if (invalidValue < Minimum) return Minimum;
            return validValue;
        }
        [DefaultValue(true),
        DesignerSerializationVisibility(
            DesignerSerializationVisibility.Visible)]
        public bool AlwaysShowDecimals
        {
            get { return alwaysshowdecimals; }
            set
            {
                alwaysshowdecimals = value;
                Value = Value;
            }
        }
        [DefaultValue(null),
        DesignerSerializationVisibility(
            DesignerSerializationVisibility.Hidden)]
        public string DisplayFormat
        {
            get { return textbox.DisplayFormat; }
            set { textbox.DisplayFormat = value; }
        }
        /// <summary>
        /// Pops up the control's Tooltip, or a generated range message when none is set; does
        /// nothing in design mode or without a ToolTipProvider.
        /// </summary>
        public void OutOfRange()
        {
            if (Zaldaren.Configuration.IDE.DesignMode == false && ToolTipProvider != null)
            {
                var tooltip = Tooltip;
                if (string.IsNullOrWhiteSpace(tooltip))
                {
                    tooltip = string.Format(CultureInfo.CurrentCulture,
                    "The range must be between {0} and {1}", Minimum, Maximum);
                }

                ToolTipProvider.SetToolTip(this, tooltip, false);
                ToolTipProvider.Activate(this);
            }
        }
        /// <summary>
        /// Only a real change touches the text: true shows indeterminateText, false rewrites the
        /// text from Value.
        /// </summary>
        public virtual bool Indeterminate
        {
            get { return indeterminate; }
            set
            {
                if (indeterminate != value)
                {
                    indeterminate = value;
                    if (textbox != null)
                    {
                        if (value)
                        {
                            textbox.Text = indeterminateText;
                        }
                        else
                        {
                            textbox.UpdateText();
                        }
                    }
                    Invalidate();
                }
            }
        }
        public bool IsMouseInControlOrChildren
        {
            get
            {
                bool incontrol = IsMouseInControl;
                if (textbox != null)
                {
                    incontrol = incontrol || textbox.InControl;
                }
                if (upbtn != null)
                {
                    incontrol = incontrol || upbtn.InControl;
                }
                if (downbtn != null)
                {
                    incontrol = incontrol || downbtn.InControl;
                }
                return incontrol;
            }
        }
        /// <summary>
        /// Places the text box 4 pixels from the top and 2 from the left, 8 pixels shorter than the
        /// control and clear of the button column, and pins both buttons to the right edge. Only
        /// the down button's top is recomputed; the up button keeps top 1 from construction. For
        /// 65x22 the text box is 44x14 at (2,4) and the down button's top is 11.
        /// </summary>
        protected virtual void UpdateLayOut()
        {
            if (textbox != null)
            {
                // heights are fixed in non autoheight mode
                textbox.Top = 4;
                textbox.Height = Height - 8;
                textbox.Width = Width - const_buttonswidth - 4;
                textbox.Left = 2;
            }
            if (upbtn != null)
            {
                upbtn.Left = Width - const_buttonswidth - 1;
                upbtn.Invalidate();
            }
            if (downbtn != null)
            {
                downbtn.Top = Height - 1 - (Height - 2) / 2;
                downbtn.Left = Width - const_buttonswidth - 1;
                downbtn.Invalidate();
            }
        }
        /// <summary>
        /// Inclusive range check; NaN is rejected.
        /// </summary>
        bool IsValidValue(double val)
        {
            if (double.IsNaN(val)) return false;
            return val <= max && val >= min;
        }
        public event EventHandler ValueChanged;

        /// <summary>
        /// Steps to the next multiple of Increment above the current value, computed in decimal to
        /// avoid binary rounding, then caps at Maximum. With Increment 1, 2.3 gives floor(3.3) = 3
        /// and 3 gives 4; with Increment 0.1, 0.3 gives floor(4) x 0.1 = 0.4.
        /// </summary>
        void upbtn_Click(object sender, EventArgs e)
        {
            double inc = Increment;
            double newvalue = (double)(Math.Floor(((decimal)Value + (decimal)inc) / (decimal)inc) * (decimal)inc);
            Value = newvalue <= Maximum ? newvalue : Maximum;
        }
        /// <summary>
        /// Floors after subtracting one Increment and lifts results below Minimum to Minimum. With
        /// Increment 1, 3 gives 2 and 2.3 gives floor(1.3) = 1.
        /// </summary>
        void downbtn_Click(object sender, EventArgs e)
        {
            double inc = Increment;
            double newvalue = (double)(Math.Floor(((decimal)Value - (decimal)inc) / (decimal)inc) * (decimal)inc);
            Value = newvalue >= Minimum ? newvalue : Minimum;
        }
        /// <summary>
        /// Up/Down keys in the text box act exactly like clicking the arrow buttons.
        /// </summary>
        void textbox_UpArrow(object sender, EventArgs e)
        {
            upbtn_Click(sender, e);
        }
        void textbox_DownArrow(object sender, EventArgs e)
        {
            downbtn_Click(sender, e);
        }

        /// <summary>
        /// Exposed so SpinTextBox can suppress reformatting and ValidateTextBox while it writes
        /// Text; its callers save the previous value and restore it in finally.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(
            DesignerSerializationVisibility.Hidden)]
        public bool Updating
        {
            get { return updating; }
            set { updating = value; }
        }
        /// <summary>
        /// Each part's Leave raises the control's Leave only when focus did not move to one of the
        /// other two parts, so moving between them does not commit the value early.
        /// </summary>
        void downbtn_Leave(object sender, EventArgs e)
        {
            if (!upbtn.Focused && !textbox.Focused)
                OnLeave(e);
        }

        void upbtn_Leave(object sender, EventArgs e)
        {
            if (!textbox.Focused && !downbtn.Focused)
                OnLeave(e);
        }

        void textbox_Leave(object sender, EventArgs e)
        {
            if (!upbtn.Focused && !downbtn.Focused)
                OnLeave(e);
        }

        /// <summary>
        /// Snapshots Value for Escape and repaints to show the focused state.
        /// </summary>
        void textbox_Enter(object sender, EventArgs e)
        {
            if (textbox != null)
            {
                textbox.Focus();
            }
            lastvalue = Value;
            Invalidate();
        }
        /// <summary>
        /// Restores the snapshot once and clears it, so a second Escape returns false and
        /// SpinTextBox lets the key through.
        /// </summary>
        public virtual bool DoEscape()
        {
            if (lastvalue != double.PositiveInfinity)
            {
                Value = lastvalue;
                lastvalue = double.PositiveInfinity;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns early while Updating is set. Otherwise it strips the postfix and parses the rest
        /// with the current culture; unparsable text leaves Value as it is. An in-range number is
        /// assigned, while an out-of-range one is clamped only when this control does not itself
        /// hold focus.
        /// </summary>
        void ValidateTextBox()
        {
            if (Updating) return;

            string text = textbox.Text;
            if (String.IsNullOrEmpty(this.PostFix) == false)
            {
                text = text.Replace(this.PostFix, "");
            }
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            double doubleval = Value;
            try
            {
                doubleval = System.Convert.ToDouble(text);
            }
            catch
            {
            }

            if (IsValidValue(doubleval))
            {
                Value = doubleval;
            }
            else if (!Focused)
            {
                Value = GetValidValue(doubleval, val);
            }

            Invalidate();
        }

        public void BeginInit()
        {

        }

        /// <summary>
        /// Re-runs layout once designer initialization has applied size and properties.
        /// </summary>
        public void EndInit()
        {
            this.UpdateLayOut();
        }
    }
}
