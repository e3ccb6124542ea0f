using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// A radio button drawn in the Metro colours: the circle of <see cref="MetroRenderer.DrawRadioButton"/>
/// for its state (checked, hover, pressed, disabled) and the text beside it.
/// </summary>
public class MetroRadioButton : RadioButton
{
    public const int DefaultTextOffset = 22;

    private bool mouseIsOver;
    private bool mouseIsDown;
    private bool wordWrap;

    public MetroRadioButton()
    {
        SetStyle(ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor, true);
        BackColor = Color.Transparent;
        ForeColor = ColorTable.LabelTextColor;
        Font = new Font(MetroTheme.Fontname, MetroTheme.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Pixel);
    }

    protected IMetroColorTable ColorTable => MetroTheme.ColorTable;

    private ToolTip autoToolTip;

    /// <summary>
    /// Whether the full text is shown as a tooltip while it is too wide for the button and is cut
    /// short with an ellipsis.
    /// </summary>
    [DefaultValue(false)]
    public bool AutoToolTip { get; set; }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);

        if (AutoToolTip)
        {
            autoToolTip ??= new ToolTip();
            bool fits = WordWrap || GetPreferredSize(Size.Empty).Width <= Width;
            autoToolTip.SetToolTip(this, fits ? string.Empty : Text);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            autoToolTip?.Dispose();
            autoToolTip = null;
        }

        base.Dispose(disposing);
    }

    /// <summary>Whether the text wraps onto more lines.</summary>
    [DefaultValue(false)]
    public bool WordWrap
    {
        get => wordWrap;
        set
        {
            wordWrap = value;
            Invalidate();
        }
    }

    protected RadioButtonState RadioButtonState =>
        Checked
            ? !Enabled ? RadioButtonState.CheckedDisabled : mouseIsDown ? RadioButtonState.CheckedPressed : mouseIsOver ? RadioButtonState.CheckedHot : RadioButtonState.CheckedNormal
            : !Enabled ? RadioButtonState.UncheckedDisabled : mouseIsDown ? RadioButtonState.UncheckedPressed : mouseIsOver ? RadioButtonState.UncheckedHot : RadioButtonState.UncheckedNormal;

    /// <summary>True while the pointer is over the button.</summary>
    protected bool MouseIsOver => mouseIsOver;

    /// <summary>True while the left button is held down on the button with the pointer over it.</summary>
    protected bool MouseIsPressed => mouseIsOver && mouseIsDown;

    /// <summary>The place of the radio mark, on the left; the text takes the rest.</summary>
    protected virtual Rectangle RadioRectangle => new Rectangle(0, 0, DefaultTextOffset, ClientSize.Height);

    /// <summary>Where the text is drawn: right of the radio mark.</summary>
    protected Rectangle TextRectangle => new Rectangle(RadioRectangle.Right, 0, Math.Max(0, ClientSize.Width - RadioRectangle.Right), ClientSize.Height);

    public override Size GetPreferredSize(Size proposedSize)
    {
        Size text = TextRenderer.MeasureText(Text ?? string.Empty, Font, Size.Empty, TextFormatFlags);
        return new Size(DefaultTextOffset + text.Width + Padding.Horizontal, Math.Max(text.Height, 16) + Padding.Vertical);
    }

    private TextFormatFlags TextFormatFlags =>
        MetroRenderer.CreateTextFormatFlags(this, System.Drawing.ContentAlignment.MiddleLeft,
            new MetroRendererTextOptions { ShowEllipsis = !WordWrap, WordWrap = WordWrap, UseMnemonic = UseMnemonic, ShowKeyboardCues = ShowKeyboardCues });

    protected override void OnPaint(PaintEventArgs e)
    {
        if (Parent != null && BackColor == Color.Transparent)
        {
            using (var brush = new SolidBrush(Parent.BackColor))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }
        else
        {
            using (var brush = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        MetroRenderer.DrawRadioButton(e.Graphics, RadioButtonState, ClientRectangle);

        var textBounds = TextRectangle;
        MetroRenderer.DrawText(e.Graphics, Text, Font, textBounds, Enabled ? ForeColor : ColorTable.WindowDisabledTextColor, TextFormatFlags);

        if (Focused && ShowFocusCues)
        {
            Size size = TextRenderer.MeasureText(e.Graphics, Text ?? string.Empty, Font, textBounds.Size, TextFormatFlags);
            ControlPaint.DrawFocusRectangle(e.Graphics, new Rectangle(textBounds.Left - 1, (Height - size.Height) / 2, Math.Min(size.Width, textBounds.Width) + 2, size.Height));
        }
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        mouseIsOver = true;
        base.OnMouseEnter(e);
        Invalidate();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        mouseIsOver = false;
        base.OnMouseLeave(e);
        Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        mouseIsDown = e.Button == MouseButtons.Left;
        base.OnMouseDown(e);
        Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        mouseIsDown = false;
        base.OnMouseUp(e);
        Invalidate();
    }
}
