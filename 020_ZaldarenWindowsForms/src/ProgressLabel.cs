/*
 * Draws the label's own text with gdi32.DrawText inside the client rectangle, showing ampersands
 * literally and ending overlong text with an ellipsis.
 */
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms;

public sealed class ProgressLabel : MetroLabel
{
    protected override void OnPaint(PaintEventArgs e)
    {
        gdi32.DrawText(
            e.Graphics,
            Text,
            this.Font,
            base.ClientRectangle,
            ForeColor,
            TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis);
    }
}
