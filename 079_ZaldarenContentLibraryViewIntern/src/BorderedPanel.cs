/*
 * Panel that draws an optional one-pixel line along each edge, each in its own color, after the
 * background is painted. A border color is stored as null while it equals BackColor, and the
 * getters fall back to BackColor, so an unset or matching side draws nothing. The comparison
 * happens when the color is set, so a side stored earlier keeps its color even if BackColor
 * changes later. The constructor raises each padding side to at least 1 so child controls do not
 * cover the border lines.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace Zaldaren.ContentLibrary.View.Internal;

internal class BorderedPanel : PanelEx
{
    private Color? leftBorderColor;
    private Color? topBorderColor;
    private Color? rightBorderColor;
    private Color? bottomBorderColor;
    private IContainer components;

    public Color LeftBorderColor
    {
        // The getters are private: callers can set a border color, but only painting reads it.
        private get { return leftBorderColor ?? BackColor; }

        set
        {
            // Setting the current BackColor clears the side back to null instead of storing a
            // color that would draw nothing.
            if (value == BackColor)
            {
                leftBorderColor = null;
                return;
            }
            
            leftBorderColor = value;
        } 
    }
    
    public Color TopBorderColor
    {
        private get { return topBorderColor ?? BackColor; }

        set
        {
            if (value == BackColor)
            {
                topBorderColor = null;
                return;
            }
            
            topBorderColor = value;
        } 
    }
    
    public Color RightBorderColor
    {
        private get { return rightBorderColor ?? BackColor; }

        set
        {
            if (value == BackColor)
            {
                rightBorderColor = null;
                return;
            }
            
            rightBorderColor = value;
        } 
    }
    
    public Color BottomBorderColor
    {
        private get { return bottomBorderColor ?? BackColor; }

        set
        {
            if (value == BackColor)
            {
                bottomBorderColor = null;
                return;
            }
            
            bottomBorderColor = value;
        } 
    }

    public BorderedPanel()
    {
        InitializeComponent();
        Padding = new Padding(
            Math.Max(Padding.Left, 1),
            Math.Max(Padding.Top, 1),
            Math.Max(Padding.Right, 1),
            Math.Max(Padding.Bottom, 1));
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
        base.OnPaintBackground(e);

        if (LeftBorderColor != BackColor)
        {
            using (var pen = new Pen(LeftBorderColor))
            {
                e.Graphics.DrawLine(pen, ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Left, ClientRectangle.Bottom);
            }
        }

        if (TopBorderColor != BackColor)
        {
            using (var pen = new Pen(TopBorderColor))
            {
                e.Graphics.DrawLine(pen, ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Right, ClientRectangle.Top);
            }
        }

        if (RightBorderColor != BackColor)
        {
            using (var pen = new Pen(RightBorderColor))
            {
                // The right and bottom lines use Right - 1 and Bottom - 1 because those
                // ClientRectangle edges are exclusive. For example, width 100 draws the line at x
                // 99.
                e.Graphics.DrawLine(pen, ClientRectangle.Right - 1, ClientRectangle.Top, ClientRectangle.Right - 1, ClientRectangle.Bottom);
            }
        }

        if (BottomBorderColor != BackColor)
        {
            using (var pen = new Pen(BottomBorderColor))
            {
                e.Graphics.DrawLine(pen, ClientRectangle.Left, ClientRectangle.Bottom - 1, ClientRectangle.Right, ClientRectangle.Bottom - 1);
            }
        }
    }
    
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null)) components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new Container();
    }
}
