using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// The borderless window that shows a grid list item's large thumbnail beside its row while the
/// mouse rests on it. The window owns the image and disposes it with itself.
/// </summary>
internal sealed class BigThumbWindow : Form
{
    private readonly Image image;

    public BigThumbWindow(Image image)
    {
        this.image = image;
        FormBorderStyle = FormBorderStyle.None;
        ShowInTaskbar = false;
        TopMost = true;
        ClientSize = image.Size;
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
    }

    /// <summary>The window appears without taking the focus from the grid list.</summary>
    protected override bool ShowWithoutActivation => true;

    protected override void OnPaint(PaintEventArgs e)
    {
        e.Graphics.DrawImage(image, ClientRectangle);
        ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            image.Dispose();
        }

        base.Dispose(disposing);
    }
}
