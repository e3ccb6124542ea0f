/*
 * Panel that draws a one-pixel grey vertical line down its right edge after normal painting.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.PlayerProperties
{
    public sealed class ControlsPanel : PanelEx
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen p = new Pen(Color.FromArgb(145, 153, 161)))
            {
                // Right - 1 is the last visible pixel column, and the line runs from y = 1 to the
                // bottom.
                e.Graphics.DrawLine(p, ClientRectangle.Right - 1, 1, ClientRectangle.Right - 1, ClientRectangle.Bottom);
            }
        }
    }
}
