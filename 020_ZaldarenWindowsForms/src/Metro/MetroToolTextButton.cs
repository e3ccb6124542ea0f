/*
 * A 30x30 tool button that uses the general button colors instead of the tool-button ones and
 * makes its border the same color as its fill, so no separate outline shows.
 */
using System.Drawing;

namespace Zaldaren.Windows.Forms.Metro;

public class MetroToolTextButton : MetroToolButton
{
    /// <summary>
    /// These constants hide the base's 26-pixel values, so DefaultSize must be overridden again to
    /// use them.
    /// </summary>
    new private const int DefaultWidth = 30;
    new private const int DefaultHeight = 30;

    protected override Size DefaultSize
    {
        get { return new Size(DefaultWidth, DefaultHeight); }
    }

    protected override Color FillColor
    {
        get
        {
            Color color = ColorTable.ButtonNormalColor;

            if (!Enabled)
            {
                color = ColorTable.ButtonNormalDisabledColor;
            }
            else if (Down || MouseIsPressed)
            {
                color = ColorTable.ButtonNormalDownColor;
            }
            else if (MouseIsOver)
            {
                color = ColorTable.ButtonNormalHoverColor;
            }

            return color;
        }
    }

    protected override Color BorderColor
    {
        get
        {
            // The border matches the fill in every state.
            return FillColor;
        }
    }

    public MetroToolTextButton()
    {
        ForeColor = ColorTable.ButtonTextColor;
    }
}
