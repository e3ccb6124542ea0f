/*
 * Themed "learn more" link that shows a tinted icon to the left of upper-case text and sends
 * WM_HELP to its own window when clicked. The constructor fixes the font, colours, icon, margin
 * and text. The matching properties are shadowed read-only and hidden from the designer, so they
 * cannot be changed from outside. Width follows the text: setting Text or Visible recomputes Size
 * through GetPreferredSize. That method always measures the text, because the shadowing AutoSize
 * returns true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Properties;
using System.ComponentModel;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Windows.Forms.Metro;

public class MetroLearnMoreLabel : LinkLabelEx
{
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Font Font => base.Font;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Color ForeColor => base.ForeColor;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Color ActiveColor => base.ActiveColor;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Color HoverColor => base.HoverColor;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Color DisabledColor => base.DisabledColor;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Color BackColor => base.BackColor;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new int LeftMargin => base.LeftMargin;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new LinkBehavior LinkBehavior => base.LinkBehavior;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Image Image => base.Image;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new bool AutoSize => true;

    public new bool Visible
    {
        get
        {
            return base.Visible;
        }
        set
        {
            base.Visible = value;
            // Resizing here keeps the width matched to the text each time visibility is set.
            Size = GetPreferredSize(Size.Empty);
        }
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
        // AutoSize is always true here, so this method always takes the measuring path.
        if (!AutoSize)
            return base.GetPreferredSize(proposedSize);
        // Measures the upper-case Text, adds LeftMargin to the width and keeps the current height.
        // Example: text measuring 70 pixels with the margin of 24 gives a width of 94.
        Size preferredSize = TextRenderer.MeasureText(Text, Font);
        return new Size(preferredSize.Width + LeftMargin, Size.Height);
    }

    public MetroLearnMoreLabel()
    {
        // Design mode gets a plain Font; at run time a DeviceIndependentFont with the same name
        // and size is used.
        base.Font = Zaldaren.Configuration.IDE.DesignMode ? new Font(MetroTheme.SemiBoldFontname, MetroTheme.DefaultFontSize) : new DeviceIndependentFont(MetroTheme.SemiBoldFontname, (float)MetroTheme.DefaultFontSize);
        // ForeColor and HoverColor both take the hover variant, while ActiveColor keeps the plain
        // learn-more colour, which OnPaintIcon uses to tint the icon when the mouse is away.
        base.ForeColor = MetroTheme.ColorTable.LearnMoreColor.Hover();
        base.ActiveColor = MetroTheme.ColorTable.LearnMoreColor;
        base.HoverColor = MetroTheme.ColorTable.LearnMoreColor.Hover();
        base.Image = Zaldaren.Windows.Forms.Properties.Resources.LearnMoreIcon;
        // GetPreferredSize adds this margin to the measured text width, and OnPaintIcon draws the
        // icon starting at x = 0.
        base.LeftMargin = 24;
        base.Text = Zaldaren.Resources.Properties.Resources.LearnMoreDotDotDot;
    }

    protected override void OnClick(System.EventArgs e)
    {
        // Click handlers run before the help message is sent.
        base.OnClick(e);

        var hi = new HELPINFO();
        hi.cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(hi);
        // Only cbSize is set in HELPINFO; the other fields stay default. SendMessage is
        // synchronous, so the unmanaged copy can be freed in finally as soon as it returns.
        var ptrI = System.Runtime.InteropServices.Marshal.AllocCoTaskMem((int)hi.cbSize * 2);

        try
        {
            System.Runtime.InteropServices.Marshal.StructureToPtr(hi, ptrI, false);
            user32.SendMessage(Handle, Messages.WM_HELP, IntPtr.Zero, ptrI);
        }
        finally
        {
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(ptrI);
        }
    }

    protected override void OnPaintIcon(PaintEventArgs e)
    {
        // Without an image, no icon is drawn.
        if (Image == null)
            return;
        using (var bm = new Bitmap(Image))
        {
            // The image is copied to a Bitmap and tinted with HoverColor while the mouse is over
            // the control, otherwise with ActiveColor. Both bitmaps are disposed after drawing.
            using (var bmTinted = ImagingHelper.TintBitmap(bm, IsMouseInControl ? HoverColor : ActiveColor))
            {
                // The icon is centred vertically at the left edge. Example: a height of 24 and a
                // 16-pixel image give y = 4.
                e.Graphics.DrawImage(bmTinted,
                new Rectangle(0,
                    (Height - Image.Height) / 2, Image.Width,
                    Image.Height),
                0,
                0,
                Image.Width, Image.Height, GraphicsUnit.Pixel
            );
            }
        }
    }

    public override string Text
    {
        // Reads return upper case in the current UI culture, so measuring uses the upper-case form
        // while the stored text keeps its case.
        get => base.Text.ToUpper(System.Globalization.CultureInfo.CurrentUICulture);
        set
        {
            base.Text = value;
            // Every text change resizes the label to fit.
            Size = GetPreferredSize(Size.Empty);
        }
    }
}
