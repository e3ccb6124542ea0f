using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

/// <summary>A group box whose frame is an etched line of two colours: the first drawn one pixel below and right of the second.</summary>
public class GroupBoxEx : System.Windows.Forms.GroupBox
{
    public Color BorderColorOne { get; set; } = SystemColors.ControlLightLight;

    public Color BorderColorTwo { get; set; } = SystemColors.ControlDark;

    protected override void OnPaint(PaintEventArgs e)
    {
        Size textSize = TextRenderer.MeasureText(e.Graphics, Text, Font);
        int top = textSize.Height / 2;
        Rectangle frame = new Rectangle(0, top, Width - 2, Height - top - 2);
        using (Pen one = new Pen(BorderColorOne))
        {
            e.Graphics.DrawRectangle(one, new Rectangle(frame.X + 1, frame.Y + 1, frame.Width, frame.Height));
        }
        using (Pen two = new Pen(BorderColorTwo))
        {
            e.Graphics.DrawRectangle(two, frame);
        }
        if (!string.IsNullOrEmpty(Text))
        {
            Rectangle textBounds = new Rectangle(6, 0, textSize.Width + 2, textSize.Height);
            using (SolidBrush back = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(back, textBounds);
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, textBounds, ForeColor);
        }
    }
}
