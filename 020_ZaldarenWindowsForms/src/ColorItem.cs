/*
 * An owner-drawn panel that shows one colour cell of a palette. It paints its BackColor with a
 * cached brush, or white when the colour is empty or transparent, adding a red diagonal for
 * transparent. It outlines all four sides while hovered or focused, and otherwise only the sides
 * chosen by Frame. Hover state comes from raw window messages in WndProc. Tooltip text goes to the
 * application-wide provider. ParentIndex and ChildIndex only store positions assigned by the
 * owner.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Zaldaren;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Drawing;

namespace Zaldaren.Windows.Forms;

[ToolboxItem(false)]
[Browsable(false)]
public sealed class ColorItem : Panel
{
    private bool mousehover;
    private bool empty;
    private Brush? brush;
    /// <summary>
    /// Stays -1 until a collection assigns a position.
    /// </summary>
    private int parentindex = -1;
    private int childindex = -1;
    private ColorItemFrame frame = ColorItemFrame.All;
    private string tip = string.Empty;

    /// <summary>
    /// The pens take the theme colours current when the cell is created and are disposed with the
    /// cell.
    /// </summary>
    private Pen borderPen = new(MetroTheme.ColorTable.ToolButtonBorderColor);
    private Pen hoverBorderPen = new(MetroTheme.ColorTable.ToolButtonBorderHoverColor);

    /// <summary>
    /// A 15 x 15 cell.
    /// </summary>
    public ColorItem(Color color)
    {
        SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        Width = 15;
        Height = 15;
        BackColor = color;
    }

    /// <summary>
    /// An 11 x 10 cell placed at the given left and top.
    /// </summary>
    public ColorItem(Color color, int l, int t)
    {
        SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        Width = 11;
        Height = 10;
        Left = l;
        Top = t;
        BackColor = color;
    }

    /// <summary>
    /// Frees the cached brush and both pens after the base disposal; the fields are nulled, so a
    /// second call finds nothing left to free.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            if (brush is not null)
            {
                brush.Dispose();
                brush = null;
            }

            if (borderPen is not null)
            {
                borderPen.Dispose();
                borderPen = null!;
            }

            if (hoverBorderPen is not null)
            {
                hoverBorderPen.Dispose();
                hoverBorderPen = null!;
            }
        }
    }

    public int ParentIndex
    {
        get => parentindex;
        set => parentindex = value;
    }

    public int ChildIndex
    {
        get => childindex;
        set => childindex = value;
    }

    public ColorItemFrame Frame
    {
        get => frame;
        set => frame = value;
    }

    public static IToolTipProvider? ToolTipProvider => ZaldarenApplication.ToolTipProvider;

    public void SetToolTip(string tip)
    {
        // The text is trimmed first; when no provider is set, nothing happens.
        ToolTipProvider?.SetToolTip(this, tip.Trim(), false);
    }

    public bool Transparent
    {
        get => BackColor == Color.Transparent;
        // Assigning true sets the colour to Transparent; assigning false clears a Transparent colour.
        set
        {
            if (value)
            {
                BackColor = Color.Transparent;
            }
            else if (BackColor == Color.Transparent)
            {
                BackColor = Color.Empty;
            }
        }
    }

    public string Tip
    {
        get => tip;
        set
        {
            tip = value;
            SetToolTip(tip);
        }
    }

    /// <summary>
    /// Mouse move and gaining focus mark the cell hovered, repainting only on the change; leaving
    /// or losing focus always clears the mark and repaints. A left-button press raises Click right
    /// away. Every message is still passed on to the base handler afterwards.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
        switch (m.Msg)
        {
            case 0x0200:   // WM_MOUSEMOVE
            case 0x0007:   // WM_SETFOCUS
                if (!mousehover)
                {
                    mousehover = true;
                    Invalidate();
                }
                break;
            case 0x02A3:   // WM_MOUSELEAVE
            case 0x0008:   // WM_KILLFOCUS
                mousehover = false;
                Invalidate();
                break;
            case 0x0201:   // WM_LBUTTONDOWN
                OnClick(EventArgs.Empty);
                break;
        }

        base.WndProc(ref m);
    }

    protected override void OnClick(EventArgs e)
    {
        base.OnClick(e);
    }

    public override Color BackColor
    {
        get => base.BackColor;
        set
        {
            // Besides storing the colour, this updates Empty and drops the cached brush, so the
            // next paint builds a brush in the new colour.
            base.BackColor = value;
            Empty = value.IsEmpty;
            if (brush is not null)
            {
                brush.Dispose();
                brush = null;
            }
        }
    }

    public bool Empty
    {
        get => empty;
        set
        {
            if (empty != value)
            {
                empty = value;
                Invalidate();
            }
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        var rect = ClientRectangle;

        // Built lazily, even when only white ends up being painted.
        brush ??= new SolidBrush(BackColor);

        if (BackColor != Color.Transparent && !Empty)
        {
            e.Graphics.FillRectangle(brush, rect);
        }
        else
        {
            e.Graphics.FillRectangle(Brushes.White, rect);
            if (BackColor == Color.Transparent)
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // Diagonal from just left of the bottom-left corner to the top-right corner.
                e.Graphics.DrawLine(Pens.Red, rect.X - 1, rect.Bottom, rect.Right, rect.Top);
            }
        }

        if (mousehover)
        {
            // Hover draws all four sides and ignores Frame; the right and bottom lines sit at
            // Right - 1 and Bottom - 1 so they fall inside the client area.
            e.Graphics.DrawLine(hoverBorderPen, rect.X, rect.Y, rect.X, rect.Bottom);
            e.Graphics.DrawLine(hoverBorderPen, rect.Right - 1, rect.Y, rect.Right - 1, rect.Bottom);
            e.Graphics.DrawLine(hoverBorderPen, rect.X, rect.Y, rect.Right, rect.Y);
            e.Graphics.DrawLine(hoverBorderPen, rect.X, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
        }
        else
        {
            // Each side is drawn only when its flag is set; for example, Right | Top draws just
            // those two lines.
            if ((Frame & ColorItemFrame.Left) != 0)
            {
                e.Graphics.DrawLine(borderPen, rect.X, rect.Y, rect.X, rect.Bottom);
            }

            if ((Frame & ColorItemFrame.Right) != 0)
            {
                e.Graphics.DrawLine(borderPen, rect.Right - 1, rect.Y, rect.Right - 1, rect.Bottom);
            }

            if ((Frame & ColorItemFrame.Top) != 0)
            {
                e.Graphics.DrawLine(borderPen, rect.X, rect.Y, rect.Right, rect.Y);
            }

            if ((Frame & ColorItemFrame.Bottom) != 0)
            {
                e.Graphics.DrawLine(borderPen, rect.X, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
            }
        }
    }
}
