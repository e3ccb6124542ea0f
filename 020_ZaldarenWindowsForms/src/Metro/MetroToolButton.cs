/*
 * A flat, square tool button (26x26 by default) that replaces MetroButton's shape with plain
 * rectangles and takes its fill and border colors from the tool-button entries of the theme color
 * table. Fill and border colors follow the same disabled, pressed and hover priority. Only the
 * fill also treats Down as pressed.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Windows.Forms.Metro;

public class MetroToolButton : MetroButton
{
    private const int DefaultWidth = 26;
    private const int DefaultHeight = 26;
    protected override Size DefaultSize
    {
        get { return new Size(DefaultWidth, DefaultHeight); }
    }

    protected override GraphicsPath CreatePath(Rectangle bounds)
    {
        GraphicsPath path = new GraphicsPath();
        // A plain rectangle with no rounded corners.
        path.AddRectangle(bounds);

        return path;
    }

    protected override GraphicsPath CreateBorderPath(Rectangle bounds)
    {
        // Shrinking by one pixel keeps the stroked right and bottom edges inside bounds.
        bounds.Height--;
        bounds.Width--;

        GraphicsPath outerPath = new GraphicsPath();
        outerPath.AddRectangle(bounds);

        return outerPath;

    }

    /// <summary>
    /// Empty: the background uses the bounds unchanged.
    /// </summary>
    protected override void AdjustBoundsForBackground(ref Rectangle bounds)
    {
    }

    protected override Color FillColor
    {
        get
        {
            Color color = ColorTable.ToolButtonNormalColor;

            // Disabled wins over Down or pressed, which wins over hover.
            if (!Enabled)
            {
                color = ColorTable.ToolButtonDisabledColor;
            }
            else if (Down || MouseIsPressed)
            {
                color = ColorTable.ToolButtonDownColor;
            }
            else if (MouseIsOver)
            {
                color = ColorTable.ToolButtonHoverColor;
            }

            return color;
        }
    }

    protected override Color BorderColor
    {
        get
        {
            Color color = ColorTable.ToolButtonBorderColor;

            if (!Enabled)
            {
                color = ColorTable.ToolButtonBorderDisabledColor;
            }
            else if (MouseIsPressed)
            {
                color = ColorTable.ToolButtonBorderDownColor;
            }
            else if (MouseIsOver)
            {
                color = ColorTable.ToolButtonBorderHoverColor;
            }
            return color;
        }
    }

    public MetroToolButton()
    {
        // Text color is read from the theme once, at construction.
        ForeColor = ColorTable.ToolButtonTextColor;
    }
}
