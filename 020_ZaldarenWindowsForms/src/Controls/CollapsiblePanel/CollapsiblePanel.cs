/*
 * Adds a Panel that collapses to a 24-pixel strip along its docked edge and returns to a
 * remembered size when expanded. Dock selects the axis: Left or Right docking sizes Width, and any
 * other docking sizes Height. The state is linked both ways: setting Collapsed resizes the panel,
 * and OnResize sets Collapsed from the new size, storing any size above 25 as the normal size.
 * While collapsed, OnPaint draws a gradient strip with an optional image and the Text, rotated
 * when docked to a side, and a left click released over the strip expands it. CollapsedChanged
 * fires after each real state change.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Controls.CollapsiblePanel;

public class CollapsiblePanel : Panel
{

    /// <summary>
    /// Stays at or below the 25 px threshold in OnResize, so the resize caused by collapsing keeps
    /// the panel collapsed.
    /// </summary>
    public const int CollapsedSize = 24;
    /// <summary>
    /// Set by a left press inside ButtonRectangle and cleared on the next mouse-up.
    /// </summary>
    bool down;
    /// <summary>
    /// Tracks whether the pointer is over ButtonRectangle; it is updated on move and cleared on
    /// leave.
    /// </summary>
    bool hover;
    bool collapsed;

    bool DockToSide => Dock == DockStyle.Left || Dock == DockStyle.Right;

    /// <summary>
    /// The client area inset 2 px across the strip and 4 px along it. For example, a 24×300
    /// side-docked panel yields a 20×292 rectangle at (2, 4).
    /// </summary>
    protected Rectangle ButtonRectangle
    {
        get
        {
            var rectangle = ClientRectangle;
            rectangle.Inflate(DockToSide ? -2 : -4, DockToSide ? -4 : -2);
            return rectangle;
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        if (!Collapsed)
        {
            base.OnPaint(e);
            return;
        }

        e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

        using (var brush = new LinearGradientBrush(ClientRectangle,
            MetroTheme.ColorTable.WindowContrastTopColor,
            MetroTheme.ColorTable.WindowContrastBottomColor,
            LinearGradientMode.Vertical))
        {
            e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        var rectangle = ButtonRectangle;
        // Insets a further 4 px along the strip, then shifts 1 px right when side-docked or 3 px
        // up otherwise.
        rectangle.Inflate(DockToSide ? 0 : -4, DockToSide ? -4 : 0);
        rectangle.Offset(DockToSide ? 1 : 0, DockToSide ? 0 : -3);

        var image = GetImage();
        if (image != null)
        {
            // Centres the image across the strip: only x is used when side-docked and only y
            // otherwise. For example, a 20 px wide rectangle and a 16 px image give x = 2.
            var x = (rectangle.Width - image.Width) / 2;
            var y = (rectangle.Height - image.Height) / 2;

            e.Graphics.DrawImage(image,
                new Rectangle(rectangle.Left + (DockToSide ? x : 0),
                    rectangle.Top + (DockToSide ? 0 : y),
                    image.Width,
                    image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);

            // Moves the text start past the 16 px image along the strip.
            rectangle.Offset(DockToSide ? 0 : 16, DockToSide ? 16 : 0);
        }

        rectangle.Offset(DockToSide ? 0 : 6, DockToSide ? 6 : -1);

        rectangle.Offset(Dock == DockStyle.Right ? -3 : 0, 0);

        using (var format = new StringFormat(StringFormat.GenericTypographic))
        {
            using (var font = CreateFont())
            {
                using (var brush = new SolidBrush(MetroTheme.ColorTable.WindowTextColor))
                {
                    format.LineAlignment = StringAlignment.Center;
                    // Side-docked strips draw the text vertically, anchored at the top middle
                    // instead of the left middle.
                    format.FormatFlags |= DockToSide ? StringFormatFlags.DirectionVertical : 0;

                    e.Graphics.DrawString(Text,
                        font,
                        brush,
                        DockToSide ? rectangle.TopMiddle() : rectangle.LeftMiddle(),
                        format);
                }
            }
        }
    }

    /// <summary>
    /// Returns a new font each call; OnPaint disposes it through its using block.
    /// </summary>
    private Font CreateFont()
    {
        Font font;
        return font = new DeviceIndependentFont(MetroTheme.Fontname,
            MetroTheme.DefaultFontSize);
    }

    /// <summary>
    /// Subclasses override this to show an icon in the collapsed strip; null draws text only.
    /// </summary>
    protected virtual Image GetImage()
    {
        return null;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        if (e.Button == MouseButtons.Left)
        {
            if (ButtonRectangle.Contains(e.Location))
            {
                this.down = true;
                Invalidate();
            }
        }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        // Expands only when the press and the release both happen over the strip while collapsed.
        // A release elsewhere just clears the pressed state.
        if (this.down == true)
        {
            this.down = false;

            if (e.Button == MouseButtons.Left)
            {
                if (this.Collapsed)
                {
                    if (this.hover == true)
                        this.Collapsed = false;
                }
            }
            Invalidate();
        }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);

        hover = false;
        Invalidate();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        var obj = ButtonRectangle.Contains(e.Location);
        if (this.hover != obj)
        {
            this.hover = obj;
            Invalidate();
        }
    }

    /// <summary>
    /// The size restored on expand. It starts at 200 and is updated by PanelSize while collapsed
    /// and by OnResize whenever the size exceeds 25.
    /// </summary>
    int normalSize = 200;

    public virtual bool Collapsed
    {
        get { return this.collapsed; }
        set
        {
            if (this.collapsed == value)
                return;

            // Suspends parent and own layout so the padding and size change are laid out once. The
            // finally block resumes layout even if a CollapsedChanged handler throws.
            Parent?.SuspendLayout();
            SuspendLayout();

            try
            {
                // The state is stored before SetSize, so the OnResize raised by the size change
                // finds Collapsed already equal and returns without recursing.
                this.collapsed = value;

                if (this.collapsed)
                {
                    // Padding reserves the strip, 24 px on the left when side-docked or on top
                    // otherwise, so docked children stay clear of it.
                    Padding = new(DockToSide ? CollapsedSize : 0, DockToSide ? 0 : CollapsedSize, 0, 0);
                    SetSize(CollapsedSize);
                }
                else
                {
                    Padding = new(0, 0, 0, 0);
                    SetSize(this.normalSize);
                }

                Invalidate();
                OnCollapsedChanged();
            }
            finally
            {
                ResumeLayout();
                Parent?.ResumeLayout();
            }
        }
    }

    public event EventHandler CollapsedChanged;
    protected virtual void OnCollapsedChanged()
    {
        if (CollapsedChanged != null)
            CollapsedChanged(this, EventArgs.Empty);
    }

    public int MinimumPanelSize { get; set; }

    /// <summary>
    /// While collapsed this reports the remembered size, not 24.
    /// </summary>
    public int PanelSize
    {
        get
        {
            if (!Collapsed)
                return DockToSide ? Width : Height;
            else
                return this.normalSize;
        }
        set
        {
            // Clamped to MinimumPanelSize. For example, a minimum of 100 turns a request of 50
            // into 100.
            value = Math.Max(MinimumPanelSize, value);

            if (Collapsed)
                this.normalSize = value;
            else
                SetSize(value);
        }
    }

    private void SetSize(int value)
    {
        if (DockToSide)
            Width = value;
        else
            Height = value;
    }
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);

        // Any size above 25 counts as expanded. For example, dragging to 150 stores 150 and
        // expands, while dragging to 20 collapses.
        if ((DockToSide ? Width : Height) > 25)
        {
            this.normalSize = DockToSide ? Width : Height;
            Collapsed = false;
        }
        else
        {
            Collapsed = true;
        }
    }
}
