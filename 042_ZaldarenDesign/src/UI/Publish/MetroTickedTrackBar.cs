/*
 * Extends the Metro track bar with a vertical tick mark at each integer step from 0 to Maximum, a
 * click that jumps straight to the nearest value, and a channel trimmed at both ends.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.Publish
{

    public class MetroTickedTrackBar : MetroTrackBar
    {
        protected override float ThumbHeight => 20f;

        protected override void DrawChannel(Graphics g, RECT channelRect)
        {
            base.DrawChannel(g, channelRect);
            var tickWidth = channelRect.Width / Maximum;
            // Ticks are 14 pixels tall and centred on the control's vertical midpoint, whatever
            // the channel height.
            var channelTop = ClientRectangle.Height / 2 - 7;
            var channelBottom = channelTop + 14;
            using (var tickPen = new Pen(TrackBarChannelColor))
            {
                for (var i = 0; i <= Maximum; i++)
                {
                    var x = i * tickWidth + channelRect.Left;
                    g.DrawLine(tickPen, x, channelTop, x, channelBottom);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            var channel = GetChannelRect();
            var x = e.X - channel.Left;
            // The click offset is scaled to the range and rounded; e.g. channel width 200, click
            // 50 past its left edge, range 0–4: 50/200*4 = 1.
            Value = Minimum + (int)System.Math.Round((x / (float)channel.Width) * (Maximum - Minimum));
            Invalidate();
        }

        protected override Rectangle GetChannelRect()
        {
            var rect = base.GetChannelRect();
            // Moves the channel 5 pixels right and shortens it by 10, leaving 5 pixels free at
            // each end.
            rect.X = (int)(rect.X + 5);
            rect.Width = (int)(rect.Width - 10);
            return rect;
        }
    }
}
