/*
 * Presents a numeric field built from a text box child and two arrow-button children, with its own
 * border and a drop shadow painted on the parent. Arrow clicks, the text box's UpArrow and
 * DownArrow events and held buttons all step Value by Increment. The Value setter is the one place
 * that clamps, reformats the text through the text box and raises ValueChanged. Typed text is
 * parsed back into Value here when focus leaves the text box and both buttons, via OnLeave and
 * DoUpdate. The updating flag stops a text rewrite from being parsed back, and the value held on
 * entering the text box lets DoEscape restore it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Properties;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Utility;

namespace Zaldaren.Windows.Forms.Metro {
    [ToolboxItem(true)]
    [Browsable(true)]
    public class MetroNumericUpDown : Control, ISupportInitialize {
        #region Fields

        /// <summary>
        /// Width in pixels of each arrow button; UpdateLayOut also subtracts it from the text box
        /// width and places both buttons this far from the right edge.
        /// </summary>
        protected const int ButtonWidth = 14;
        private MetroNumericUpDownTextBox textbox = null!;
        private MetroNumericUpDownButton upbtn = null!;
        private MetroNumericUpDownButton downbtn = null!;

        /// <summary>
        /// Read once when the control is built; when it is null, tooltips and the out-of-range hint
        /// are skipped.
        /// </summary>
        private readonly IToolTipProvider? toolTipProvider = ZaldarenApplication.ToolTipProvider;
        private string tooltip = string.Empty;
        /// <summary>
        /// Rectangle.Empty marks the CurrentShadowBounds cache as not yet computed.
        /// </summary>
        private Rectangle currentShadowBounds = Rectangle.Empty;

        /// <summary>
        /// Height that the Size property enforces; DefaultSize also uses it.
        /// </summary>
        private const int forcedHeight = 30;
        /// <summary>
        /// Parent whose Paint event currently carries OnParentPaint, kept so the handler can be
        /// detached when the control gets another parent.
        /// </summary>
        private Control? prevParent;

        private bool indeterminate;

        private double min;
        private double val;

        private const int leftTextMargin = 8;
        private const int rightTextMargin = 4;

        /// <summary>
        /// Public field behind AlwaysShowDecimals; writing it directly skips the reformatting that
        /// the property setter triggers.
        /// </summary>
        public bool alwaysshowdecimals = true;
        private int decimals = 2;
        private double inc = 1;
        private double max = 100;
        /// <summary>
        /// PositiveInfinity means there is no saved value: textbox_Enter sets it, and DoEscape
        /// consumes it and resets it.
        /// </summary>
        private double lastvalue = double.PositiveInfinity;

        /// <summary>
        /// True while the Value setter rewrites the text box, so ValidateTextBox returns early and
        /// the rewritten text is not parsed back into Value.
        /// </summary>
        private bool updating;
        private bool shouldConstrainTextLength;

        #endregion

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TextBox TextBox => textbox;


        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual string Tooltip {
            get => tooltip;
            set {
                if (tooltip != value) {
                    tooltip = value;
                    SetToolTip(Tooltip);
                }
            }
        }

        public virtual bool UpdateOnTab => false;

        /// <summary>
        /// The tooltip is attached to the inner text box, not to this control; nothing is set in
        /// the designer or when there is no provider.
        /// </summary>
        private void SetToolTip(string toolTip) {
            if (!IDE.DesignMode && toolTipProvider != null) {
                toolTipProvider.SetToolTip(textbox, toolTip, false);
            }
        }

        #endregion

        #region ctor

        public MetroNumericUpDown() {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.DoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            TabStop = true;

            textbox = CreateTextBox();
            textbox.Parent = this;
            textbox.UpArrow += textbox_UpArrow;
            textbox.DownArrow += textbox_DownArrow;

            textbox.Enter += textbox_Enter;
            textbox.Leave += textbox_Leave;
            textbox.KeyUp += textbox_KeyUp;
            textbox.GotFocus += textbox_GotFocus;
            textbox.LostFocus += textbox_LostFocus;


            // At this point Width and Height still come from DefaultSize (65 by 30), so each
            // button starts 15 pixels high at left 51; UpdateLayOut at the end of the constructor
            // re-places everything.
            int buttonTop = Height / 2;
            int width = Width - ButtonWidth;

            upbtn = CreateArrowButton(buttonTop, 0, width, true);
            upbtn.Click += upbtn_Click;
            upbtn.Leave += upbtn_Leave;
            upbtn.Move += upbtn_Move;
            upbtn.GotFocus += upbtn_GotFocus;
            upbtn.LostFocus += upbtn_LostFocus;


            int downTop = Height - buttonTop;
            downbtn = CreateArrowButton(buttonTop, downTop, width, false);
            downbtn.Click += downbtn_Click;
            downbtn.Leave += downbtn_Leave;
            downbtn.Move += downbtn_Move;
            downbtn.GotFocus += downbtn_GotFocus;
            downbtn.LostFocus += downbtn_LostFocus;
            BackColor = ZaldarenColors.ControlBackColor;
            UpdateLayOut();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Hides Control.Size with new: only assignments made through a MetroNumericUpDown
        /// reference get Height forced to 30, while Height or Size set through a Control reference
        /// reach the base property unchanged.
        /// </summary>
        public new System.Drawing.Size Size {
            get => base.Size;
            set {
                value.Height = forcedHeight;
                base.Size = value;
            }
        }


        /// <summary>This is a hack to allow the KeyDown event to be triggered from the
        /// Textbox() control.</summary>
        /// <returns>Used to be able to use the proctected OnKeyDown() event
        /// outside of the class structure.</returns>
        public void DoKeyDown(KeyEventArgs e) {
            OnKeyDown(e);
        }

        #endregion

        private void textbox_KeyUp(object? sender, KeyEventArgs e) {
            // Key-up events from the text box are raised again as this control's KeyUp.
            OnKeyUp(e);
        }

        protected override void OnEnter(EventArgs e) {
            base.OnEnter(e);
            // When focus lands on the control itself rather than on a child, it is handed to the
            // text box so typing works at once.
            if (!ContainsFocus) {
                textbox.Focus();
            }
        }

        protected virtual MetroNumericUpDownTextBox CreateTextBox() {
            return new MetroNumericUpDownTextBox(this);
        }

        /// <summary>
        /// The parameters are height, top and left, in the order the button constructor takes them
        /// after the width.
        /// </summary>
        protected virtual MetroNumericUpDownButton CreateArrowButton(int h, int t, int l, bool isUp) {
            return new MetroNumericUpDownButton(this, ButtonWidth, h, t, l, isUp);
        }

        private void downbtn_Move(object? sender, EventArgs e) {
            // UpdateLayOut assigns the same positions on a second pass, so any Move it raises does
            // not trigger further layout.
            UpdateLayOut();
        }

        private void upbtn_Move(object? sender, EventArgs e) {
            UpdateLayOut();
        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
            if (disposing) {
                // Children are disposed after the base, and their references are nulled so the
                // null checks in paint and layout skip them.
                if (textbox != null!) {
                    textbox.Dispose();
                    textbox = null!;
                }

                if (upbtn != null!) {
                    upbtn.Dispose();
                    upbtn = null!;
                }

                if (downbtn != null!) {
                    downbtn.Dispose();
                    downbtn = null!;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e) {
            var g = e.Graphics;
            // The designer shows white; at run time the theme color depends on Enabled.
            Color controlBackColor = IDE.DesignMode ? Color.White : CalcBackColor();
            if (textbox != null!) {
                // The text box background follows the control's, and Refresh repaints each child
                // at once in its current state.
                textbox.BackColor = controlBackColor;
                textbox.Refresh();
            }

            if (upbtn != null!) {
                upbtn.Refresh();
            }

            if (downbtn != null!) {
                downbtn.Refresh();
            }

            using (var brush = new SolidBrush(controlBackColor)) {
                g.FillRectangle(brush, e.ClipRectangle);
            }

            // Width and height are reduced by one so the border's right and bottom lines land on
            // the last visible pixel.
            var rect = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
            MetroRenderer.DrawControlBorder(g, rect, IsMouseInControl, ContainsFocus);
        }

        protected virtual Color CalcBackColor() {
            if (!Enabled) {
                return MetroTheme.ColorTable.NumericUpDownTextBackgroundDisabledColor;
            }

            return MetroTheme.ColorTable.NumericUpDownTextBackgroundColor;
        }

        public virtual Color FrameColor {
            get {
                // Gray in the designer; otherwise the hover color is used while the pointer is
                // over any part of the control or a child holds focus.
                if (IDE.DesignMode) {
                    return Color.Gray;
                }

                if (!IsMouseInControl && !ContainsFocus) {
                    return MetroTheme.ColorTable.NumericUpDownBorderColor;
                }

                return MetroTheme.ColorTable.NumericUpDownBorderHoverColor;
            }
        }

        private Rectangle CurrentShadowBounds {
            // The bounds are computed lazily and cached; the setter invalidates the parent at both
            // the old and the new rectangle, so the shadow is erased where it was and drawn where
            // it now is.
            get {
                if (currentShadowBounds != Rectangle.Empty) {
                    return currentShadowBounds;
                }

                return currentShadowBounds = MetroRenderer.GetDropShadowBounds(this);
            }
            set {
                if (currentShadowBounds != value) {
                    InvalidateShadowRegion();
                    currentShadowBounds = value;
                    InvalidateShadowRegion();
                }
            }
        }

        private void InvalidateShadowRegion() {
            if (Parent != null) {
                Parent.Invalidate(CurrentShadowBounds);
            }
        }

        /// <summary>
        /// Moves the Paint subscription from the old parent to the new one, because the drop shadow
        /// is painted into the parent's Graphics during the parent's own Paint.
        /// </summary>
        protected override void OnParentChanged(EventArgs e) {
            base.OnParentChanged(e);
            if (prevParent != Parent) {
                if (prevParent != null) {
                    prevParent.Paint -= OnParentPaint;
                }
                prevParent = Parent;
                if (Parent != null) {
                    Parent.Paint += OnParentPaint;
                }
            }
        }

        private void OnParentPaint(object sender, PaintEventArgs paintEventArgs) {
            MetroRenderer.DrawDropShadow(paintEventArgs.Graphics, this);
        }

        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);
            // Showing or hiding the control repaints the parent's shadow area.
            InvalidateShadowRegion();
        }

        protected override void OnLocationChanged(EventArgs e) {
            base.OnLocationChanged(e);
            // Assigning through the property setter repaints both the previous and the new shadow
            // area on the parent.
            CurrentShadowBounds = MetroRenderer.GetDropShadowBounds(this);
        }

        protected override System.Drawing.Size DefaultSize => new System.Drawing.Size(65, forcedHeight);

        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);
            // A new size re-lays out the children, repaints the border and moves the shadow.
            UpdateLayOut();
            Invalidate();
            CurrentShadowBounds = MetroRenderer.GetDropShadowBounds(this);
        }

        protected override void OnFontChanged(EventArgs e) {
            base.OnFontChanged(e);
            UpdateLayOut();
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            Invalidate();
        }

        protected override void OnLeave(EventArgs e) {
            // Typed text is committed before Leave is raised, so Leave handlers already see the
            // committed Value.
            DoUpdate();
            base.OnLeave(e);
        }

        protected void DoUpdate() {
            // There are three cases: an indeterminate control keeps the text empty; empty text is
            // refilled by assigning the current val again, so clearing the box and leaving
            // restores the last number; any other text is parsed by ValidateTextBox.
            if (Indeterminate) {
                textbox.Text = string.Empty;
            } else if (textbox.Text.Length == 0) {
                Value = val;
            } else {
                ValidateTextBox();
            }

            Invalidate();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        public string PostFix {
            // The text box is null after Dispose; the getter then returns an empty string and the
            // setter does nothing.
            get => textbox == null ? string.Empty : textbox.PostFix;
            set {
                if (textbox == null) {
                    return;
                }

                textbox.PostFix = value;
            }
        }

        [DefaultValue(0f)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public double Minimum {
            get => min;
            set {
                // Only the text length limit follows a new bound here; Value is clamped against
                // the bound on its next assignment.
                min = value;
                ConstrainTextLength();
            }
        }

        [DefaultValue(100f)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public double Maximum {
            get => max;
            set {
                max = value;
                ConstrainTextLength();
            }
        }

        [DefaultValue(1f)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public double Increment {
            get => inc;
            // Increment must be non-zero, because the step handlers divide by it.
            set => inc = value;
        }

        [DefaultValue(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int DecimalPlaces {
            get => decimals;
            set {
                decimals = value;
                // With zero decimals the step is rounded to a whole number: 2.6 becomes 3, and 0.3
                // rounds to 0 and is replaced by 1; Math.Round's default rounds midpoints to even,
                // so 0.5 also ends up as 1 and 2.5 becomes 2.
                if (decimals == 0) {
                    var inc = Math.Round(Increment, value);
                    if (inc == 0) {
                        Increment = 1;
                    } else {
                        Increment = inc;
                    }
                }

                // Assigning the same value again rebuilds the text for the new precision;
                // ValueChanged is not raised because the value does not change.
                Value = Value;
                ConstrainTextLength();
            }
        }

        public float ValueAsFloat {
            // The round trip through float drops precision beyond about seven significant digits.
            get => Convert.ToSingle(Value);
            set => Value = Convert.ToDouble(value);
        }

        /// <summary>
        /// Returns the text exactly as shown, which may be uncommitted typed text, or empty while
        /// Indeterminate.
        /// </summary>
        public string AsFormattedString => textbox.Text;

        [DefaultValue(0f)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public double Value {
            get => val;
            set {
                // Invalid input (NaN, or a value outside Minimum..Maximum) first shows the range
                // hint; NaN then falls back to the current val, and other values are clamped to
                // the nearer bound, so 150 with Maximum 100 stores 100.
                if (!ValidValue(value)) {
                    OutOfRange();

                    if (double.IsNaN(value)) {
                        value = val;
                    }

                    if (value > Maximum) {
                        value = Maximum;
                    } else if (value < Minimum) {
                        value = Minimum;
                    }
                }

                // The change test must run before val is overwritten; it passes 1e-05 as its
                // tolerance argument.
                var hasChanged = FloatingPointHelper.NotEqual(val, value, 1e-05);
                val = value;
                if (textbox != null) {
                    // If updating is already set by an outer assignment or through Updating, the
                    // text is not rewritten; the finally block clears the flag even if UpdateText
                    // throws.
                    if (!updating) {
                        updating = true;
                        try {
                            textbox.UpdateText();
                        } finally {
                            updating = false;
                        }
                    }

                    // Any assignment ends the indeterminate state.
                    Indeterminate = false;
                    // Without an explicit Tooltip, the tooltip mirrors the formatted text.
                    if (string.IsNullOrWhiteSpace(Tooltip)) {
                        SetToolTip(textbox.Text);
                    }
                }

                // The event is raised last, after the text and tooltip already show the new value.
                if (hasChanged) {
                    NotifyValueChanged();
                }
            }
        }

        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool AlwaysShowDecimals {
            get => alwaysshowdecimals;
            set {
                alwaysshowdecimals = value;
                // Assigning Value again reformats the text under the new setting.
                Value = Value;
            }
        }

        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string? DisplayFormat {
            get => textbox.DisplayFormat;
            set => textbox.DisplayFormat = value!;
        }

        public bool Indeterminate {
            get => indeterminate;
            set {
                if (indeterminate != value) {
                    indeterminate = value;
                    if (textbox != null) {
                        // Turning the state on clears the text; turning it off rebuilds the text
                        // from val.
                        if (value) {
                            textbox.Text = string.Empty;
                        } else {
                            textbox.UpdateText();
                        }
                    }

                    Invalidate();
                }
            }
        }

        public bool ShouldConstrainTextLength {
            get => shouldConstrainTextLength;
            set {
                shouldConstrainTextLength = value;
                if (shouldConstrainTextLength) {
                    ConstrainTextLength();
                }
            }
        }


        public event EventHandler? ValueChanged;

        protected virtual void NotifyValueChanged() {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public void OutOfRange() {
            // Does nothing in the designer or without a provider; an explicit Tooltip takes
            // precedence over the generated range message, which is formatted with the current
            // culture.
            if (IDE.DesignMode || toolTipProvider == null) {
                return;
            }

            string msg = Tooltip;
            if (string.IsNullOrWhiteSpace(msg)) {
                msg = string.Format(CultureInfo.CurrentCulture, "The range must be between {0} and {1}", Minimum, Maximum);
            }

            SetToolTip(msg);
            toolTipProvider.Activate(this);
        }

        internal bool IsMouseInControl {
            get {
                // WindowFromPoint returns the innermost window at the screen point, so the handles
                // of the text box and the buttons are compared separately, and hovering any of
                // them counts as inside.
                var handleUnderMouse = user32.WindowFromPoint(new POINT(MousePosition));
                if (handleUnderMouse == Handle || IsMouseInButton) {
                    return true;
                }

                if (textbox != null! && textbox.Handle == handleUnderMouse) {
                    return true;
                }

                return false;
            }
        }

        internal bool IsMouseInButton {
            get {
                var handleUnderMouse = user32.WindowFromPoint(new POINT(MousePosition));
                if (upbtn != null! && upbtn.Handle == handleUnderMouse) {
                    return true;
                }

                if (downbtn != null! && downbtn.Handle == handleUnderMouse) {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// At 65 by 30 the text box sits at left 8 with width 65 - 14 - 4 - 8 = 39, centered
        /// vertically; the up button is at left 51 with height 15; the down button starts at top
        /// 14, overlapping the up button's last row by one pixel, with height 16, so it ends at 30.
        /// </summary>
        private void UpdateLayOut() {
            if (textbox != null!) {
                textbox.Top = (Height - textbox.Height) / 2;
                textbox.Width = Width - ButtonWidth - rightTextMargin - leftTextMargin;
                textbox.Left = leftTextMargin;
            }

            if (upbtn != null!) {
                upbtn.Left = Width - ButtonWidth;
                upbtn.Height = Height / 2;
                upbtn.Invalidate();
            }

            if (downbtn != null!) {
                downbtn.Top = upbtn.Bottom - 1;
                downbtn.Height = Height / 2 + 1;
                downbtn.Left = Width - ButtonWidth;
                downbtn.Invalidate();
            }
        }

        private void ConstrainTextLength() {
            if (!ShouldConstrainTextLength) {
                return;
            }

            // Example: Maximum 100, Minimum -5, with 2 decimals gives 3 digits + 2 + 1 separator +
            // 1 sign = 7 characters. Below a magnitude of 1 (including both bounds 0) the leading
            // zero still counts as one digit.
            var max = Math.Max(Math.Abs(Maximum), Math.Abs(Minimum));
            var min = Math.Min(Maximum, Minimum);
            var maxLength = (int)Math.Max(1, Math.Floor(Math.Log10(max)) + 1) + //number of digits of the largest magnitude
                            DecimalPlaces + // number of decimal digits
                            (DecimalPlaces > 0 ? 1 : 0) + // adjust for decimal seperator
                            (min < 0 ? 1 : 0); // adjust for sign
            textbox.MaxLength = maxLength;
        }

        /// <summary>
        /// Checks against the fields min and max (the parameter hides the val field); both bounds
        /// are inclusive and NaN is always invalid.
        /// </summary>
        private bool ValidValue(double val) {
            if (double.IsNaN(val)) {
                return false;
            }

            bool range = val <= max && val >= min;
            if (!range) {
                return false;
            }

            if (DecimalPlaces == 0) {
                return true;
            }

            return range;
        }

        #region Events

        private void upbtn_Click(object? sender, EventArgs e) {
            // The step is done in decimal so values such as 0.1 divide exactly. The result is the
            // multiple of Increment one step above Value's ceiling multiple: Value 2.5, step 0.5
            // gives 3.0/0.5 = 6, so 3.0; Value 2.3 gives ceiling(5.6) = 6, so 3.0 as well.
            decimal inc = (decimal)Increment;

            var newvalue = (double)(Math.Ceiling(((decimal)Value + inc) / inc) * inc);
            Value = newvalue <= Maximum ? newvalue : Maximum;
        }

        private void downbtn_Click(object? sender, EventArgs e) {
            // This mirrors the up step with Floor: Value 2.5, step 0.5 gives 2.0/0.5 = 4, so 2.0;
            // Value 2.3 gives floor(3.6) = 3, so 1.5; the result is kept at or above Minimum.
            decimal inc = (decimal)Increment;

            var newvalue = (double)(Math.Floor(((decimal)Value - inc) / inc) * inc);
            Value = newvalue >= Minimum ? newvalue : Minimum;
        }

        private void textbox_UpArrow(object? sender, EventArgs e) {
            // The keyboard arrows reuse the click handlers, so they snap and clamp in the same
            // way.
            upbtn_Click(sender, e);
        }

        private void textbox_DownArrow(object? sender, EventArgs e) {
            downbtn_Click(sender, e);
        }

        private void downbtn_Leave(object? sender, EventArgs e) {
            if (upbtn.Focused || textbox.Focused) {
                return;
            }

            OnLeave(e);
        }

        private void upbtn_Leave(object? sender, EventArgs e) {
            if (textbox.Focused || downbtn.Focused) {
                return;
            }

            OnLeave(e);
        }

        private void textbox_Leave(object? sender, EventArgs e) {
            // Focus moving among the text box and the two buttons does not count as leaving;
            // OnLeave, and with it the commit, runs only when neither of the other two children is
            // focused.
            if (upbtn.Focused || downbtn.Focused) {
                return;
            }

            OnLeave(e);
        }

        private void textbox_Enter(object? sender, EventArgs e) {
            if (textbox != null!) {
                textbox.Focus();
            }

            // The value held on entry is what DoEscape restores.
            lastvalue = Value;
            Invalidate();
        }

        private void downbtn_LostFocus(object? sender, EventArgs e) {
            // The focus highlight depends on ContainsFocus, so each focus change of a child
            // repaints the control.
            Invalidate();
        }

        private void downbtn_GotFocus(object? sender, EventArgs e) {
            Invalidate();
        }

        private void upbtn_LostFocus(object? sender, EventArgs e) {
            Invalidate();
        }

        private void upbtn_GotFocus(object? sender, EventArgs e) {
            Invalidate();
        }

        private void textbox_GotFocus(object? sender, EventArgs e) {
            Invalidate();
        }

        private void textbox_LostFocus(object? sender, EventArgs e) {
            Invalidate();
        }

        public virtual bool DoEscape() {
            // Restores the saved value once and clears it; returns false when nothing is saved,
            // either because the text box was never entered or because the value was already
            // restored.
            if (lastvalue != double.PositiveInfinity) {
                Value = lastvalue;
                lastvalue = double.PositiveInfinity;
                return true;
            }

            return false;
        }

        private void ValidateTextBox() {
            if (updating) {
                return;
            }

            string text = textbox.Text;
            if (!string.IsNullOrEmpty(PostFix)) {
                text = text.Replace(PostFix, "");
            }

            if (string.IsNullOrEmpty(text)) {
                return;
            }

            // Unparseable text leaves oldValue at the current Value, so assigning it back rewrites
            // the text; for example "abc" reverts to the last number.
            double oldValue = Value;
            try {
                oldValue = Convert.ToDouble(text);
            } catch {
            }

            if (ValidValue(oldValue)) {
                Value = oldValue;
            } else if (!Focused) {
                if (oldValue > Maximum) {
                    Value = Maximum;
                } else if (oldValue < Minimum) {
                    Value = Minimum;
                }
            }

            Invalidate();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Updating {
            // Lets other code set the same guard the Value setter uses to keep text rewrites from
            // being parsed.
            get => updating;
            set => updating = value;
        }

        #endregion

        #region ISupportInitialize Members

        public void BeginInit() {
            //ignore
        }

        public void EndInit() {
            // Layout runs again once designer initialization has applied all properties.
            UpdateLayOut();
        }

        #endregion
    }
}
