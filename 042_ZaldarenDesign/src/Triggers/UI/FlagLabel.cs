using System.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// The trigger wizard's warning line: its flag image stands left of the wrapped text.
/// </summary>
public class FlagLabel : MetroLabel
{
    public FlagLabel()
    {
        AutoSize = false;
        ImageAlign = ContentAlignment.TopLeft;
        TextAlign = ContentAlignment.TopLeft;
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        if (Image == null)
        {
            base.OnPaint(e);
            return;
        }

        e.Graphics.DrawImage(Image, 0, 0, Image.Width, Image.Height);
        var textBounds = new Rectangle(Image.Width + 4, 0, Width - Image.Width - 4, Height);
        System.Windows.Forms.TextRenderer.DrawText(e.Graphics, Text, Font, textBounds, ForeColor,
            System.Windows.Forms.TextFormatFlags.WordBreak | System.Windows.Forms.TextFormatFlags.Left);
    }
}
