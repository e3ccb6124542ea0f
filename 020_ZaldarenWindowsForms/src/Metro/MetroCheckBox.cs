/*
 * Replaces a standard CheckBox's drawing with Metro-themed painting. It turns on user painting and
 * double buffering, fixes the back colour, fore colour and font from the theme, and hides those
 * properties from the designer. Mouse handlers keep two flags whose setters repaint on change, and
 * CheckBoxState combines them with CheckState and Enabled into the state passed to MetroRenderer.
 * OnPaint draws the background, then the box, then the text in a rectangle shifted right by
 * TextOffset, then a focus rectangle. Tooltip forwards to the application's tooltip provider, and
 * OnLayout shows the full text as a tooltip when ellipsis would cut it off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Runtime.InteropServices;
using Control = System.Windows.Forms.Control;

namespace Zaldaren.Windows.Forms.Metro;

public class MetroCheckBox : CheckBox
{
    /// <summary>
    /// Used as the height of DefaultSize; TextRectangle starts DefaultTextOffset pixels from the
    /// left edge.
    /// </summary>
    public const int CheckBoxDimension = 22;
    public const int DefaultTextOffset = 24;
    private bool wordWrap;
    private bool mouseIsDown;
    private bool mouseIsOver;

    /// <summary>
    /// Disabled wins over everything, pressed over hot and hot over normal. Pressed needs the
    /// pointer both down and over the control, and an unknown CheckState throws.
    /// </summary>
    protected CheckBoxState CheckBoxState => base.CheckState switch
    {
        CheckState.Checked => base.Enabled ? MouseIsPressed ? CheckBoxState.CheckedPressed : MouseIsOver ? CheckBoxState.CheckedHot : CheckBoxState.CheckedNormal : CheckBoxState.CheckedDisabled,
        CheckState.Unchecked => base.Enabled ? MouseIsPressed ? CheckBoxState.UncheckedPressed : MouseIsOver ? CheckBoxState.UncheckedHot : CheckBoxState.UncheckedNormal : CheckBoxState.UncheckedDisabled,
        CheckState.Indeterminate => base.Enabled ? MouseIsPressed ? CheckBoxState.MixedPressed : MouseIsOver ? CheckBoxState.MixedHot : CheckBoxState.MixedNormal : CheckBoxState.MixedDisabled,
        _ => throw new ArgumentOutOfRangeException(),
    };

    private readonly IToolTipProvider toolTipProvider = ZaldarenApplication.ToolTipProvider;
    private string tooltip = string.Empty;

    public MetroCheckBox()
    {
        // With UserPaint and AllPaintingInWmPaint, OnPaint does all drawing including the
        // background; DoubleBuffer draws off-screen first.
        SetStyle(ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.EnableNotifyMessage | ControlStyles.UserMouse, true);

        // Set through base because the new BackColor property below is read-only.
        base.BackColor = Color.Transparent;
        // Uses the protected setter of the new ForeColor property.
        ForeColor = ColorTable.LabelTextColor;
        base.Font = CreateFont();

        TabStop = true;
    }

    protected Font CreateFont()
    {
        return TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.SymbolsFontname, MetroTheme.DefaultFontSize, FontStyle.Regular);
    }

    protected IMetroColorTable ColorTable => MetroTheme.ColorTable;

    /// <summary>
    /// These new members hide the inherited ones from the Properties window, designer serialization
    /// and IntelliSense, and expose them read-only through this type.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Font Font => base.Font;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Color ForeColor
    {
        get => base.ForeColor;
        protected set => base.ForeColor = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new FlatStyle FlatStyle => base.FlatStyle;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new FlatButtonAppearance FlatAppearance => base.FlatAppearance;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new bool UseVisualStyleBackColor => base.UseVisualStyleBackColor;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Color BackColor => base.BackColor;

    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public bool WordWrap
    {
        get => wordWrap;
        set
        {
            // This setter and the two mouse-flag setters below skip the repaint when the value is
            // unchanged; otherwise they invalidate the control.
            if (wordWrap == value)
            {
                return;
            }

            wordWrap = value;
            Invalidate();
        }
    }

    private bool MouseIsPressed => MouseIsOver && MouseIsDown;

    protected bool MouseIsDown
    {
        get => mouseIsDown;
        set
        {
            if (mouseIsDown == value)
            {
                return;
            }

            mouseIsDown = value;
            Invalidate();
        }
    }

    protected bool MouseIsOver
    {
        get => mouseIsOver;
        set
        {
            if (mouseIsOver == value)
            {
                return;
            }

            mouseIsOver = value;
            Invalidate();
        }
    }

    protected virtual int TextOffset => DefaultTextOffset;

    /// <summary>
    /// Example: a ClientRectangle of (0, 0, 100, 22) with the default offset becomes (24, 0, 76,
    /// 22).
    /// </summary>
    protected Rectangle TextRectangle
    {
        get
        {
            Rectangle result = ClientRectangle;
            result.Offset(TextOffset, 0);
            result.Width -= TextOffset;
            return result;
        }
    }

    protected TextFormatFlags TextFormatFlags => MetroRenderer.CreateTextFormatFlags(this, TextAlign, TextOptions);

    /// <summary>
    /// Builds a new options object on each access from the current AutoEllipsis, UseMnemonic,
    /// ShowKeyboardCues and WordWrap values.
    /// </summary>
    private MetroRendererTextOptions TextOptions => new()
    { ShowEllipsis = AutoEllipsis, UseMnemonic = UseMnemonic, ShowKeyboardCues = ShowKeyboardCues, WordWrap = WordWrap };

    protected override void OnMouseDown(MouseEventArgs mevent)
    {
        base.OnMouseDown(mevent);
        // Only the left button counts as down; pressing another button clears the flag.
        MouseIsDown = mevent.Button == MouseButtons.Left;
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);
        MouseIsOver = true;
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        // Leaving clears both flags, so the pressed look does not outlast the pointer.
        MouseIsOver = false;
        MouseIsDown = false;
    }

    protected override void OnMouseMove(MouseEventArgs mevent)
    {
        base.OnMouseMove(mevent);
        MouseIsOver = true;
    }

    protected override void OnMouseUp(MouseEventArgs mevent)
    {
        base.OnMouseUp(mevent);
        MouseIsDown = false;
    }

    protected override Size DefaultSize => new(100, CheckBoxDimension);

    public override Size GetPreferredSize(Size proposedSize)
    {
        Size result = base.GetPreferredSize(proposedSize);
        // Adds 8 pixels to the width the base class computes.
        result.Width += 8;
        return result;
    }

    [DefaultValue("")]
    public string Tooltip
    {
        get => tooltip;
        set
        {
            // The value is stored even when it is not forwarded, so OnLayout can still see that an
            // explicit tooltip exists.
            tooltip = value;
            if (IDE.DesignMode)
            {
                return;
            }

            if (toolTipProvider == null)
            {
                return;
            }

            toolTipProvider.SetToolTip(this, value, false);
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        using (PaintEventArgs pe = new(e.Graphics, ClientRectangle))
        {
            // The temporary event args cover the client area and are disposed right after the
            // background is painted; the box, text and focus rectangle then draw over it in that
            // order.
            InvokePaintBackground(this, pe);
        }

        this.DoDrawButton(e.Graphics, CheckAlign);
        this.DoDrawTextGdi32(e.Graphics, Text);
        this.DoDrawFocusRectangle(e.Graphics, Text);
    }

    private void DoDrawButton(Graphics graphics, System.Drawing.ContentAlignment alignment) => MetroRenderer.DrawCheckBox(graphics, this.CheckBoxState, ClientRectangle, alignment);

    protected void DoDrawTextGdi32(Graphics graphics, string text) =>
        this.DoDrawTextGdi32(graphics, text, Enabled ? this.ForeColor : this.ColorTable.ButtonTextDisabledColor);

    protected void DoDrawTextGdi32(Graphics graphics, string text, Color textColor) => MetroRenderer.DrawText(graphics, text, this.Font, this.TextRectangle, textColor, this.TextFormatFlags);

    protected void DoDrawFocusRectangle(Graphics graphics, string text)
    {
        // The focus rectangle is drawn only when the control is enabled and focused and focus cues
        // are shown.
        if (!Enabled || !Focused || !ShowFocusCues)
        {
            return;
        }

        Size d = gdi32.CalcTextSize(graphics, text + "n", Font);
        d.Height += 4;
        // The rectangle starts at TextOffset and is centred vertically in TextRectangle. Example:
        // a height of 22 with a measured height of 15 + 4 = 19 gives a top of 0 + (22 - 19) / 2 =
        // 1.
        ControlPaint.DrawFocusRectangle(graphics, new(TextOffset, this.TextRectangle.Top + ((this.TextRectangle.Height - d.Height) / 2), d.Width, d.Height));
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        // The automatic tooltip applies only when no explicit Tooltip is set, AutoEllipsis is on
        // and a provider exists; it shows the full text when it is wider than the text area and is
        // cleared otherwise.
        if (string.IsNullOrEmpty(this.tooltip) && AutoEllipsis && toolTipProvider != null)
        {
            if (MeasureText().Width > this.TextRectangle.Width)
            {
                toolTipProvider.SetToolTip(this, Text, false);
            }
            else
            {
                toolTipProvider.SetToolTip(this, string.Empty, false);
            }
        }

        base.OnLayout(levent);
    }

    /// <summary>
    /// Measured with TextRenderer defaults and no format flags, then compared with TextRectangle's
    /// width.
    /// </summary>
    protected Size MeasureText() => TextRenderer.MeasureText(Text, Font);
}
