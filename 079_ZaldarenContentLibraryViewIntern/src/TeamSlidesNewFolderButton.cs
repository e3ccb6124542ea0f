/*
 * Draws a button as an outlined folder with a plus sign instead of text, with a hand cursor and a
 * tool tip. OnPaint paints the background, then the folder icon in a color taken from the enabled,
 * hover, pressed and down state, then a focus rectangle when the button is focused and shows focus
 * cues. The tool tip is created in the constructor and disposed together with the button.
 */
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Windows.Forms.View;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class TeamSlidesNewFolderButton : Windows.Forms.View.Button
{
    /// <summary>
    /// Owned by this button and disposed in Dispose.
    /// </summary>
    private readonly Windows.Forms.ToolTipEx toolTip;

    public TeamSlidesNewFolderButton(IButton button) : base(button)
    {
        this.toolTip = new Windows.Forms.ToolTipEx();
        this.toolTip.SetToolTip(this, Zaldaren.ContentLibrary.Resources.Properties.Resources.AddTeamFolderToolTip);
    }

    public override Cursor Cursor => Cursors.Hand;

    /// <summary>
    /// The disabled color wins over every other state; otherwise hover, press or the down state all
    /// give the down color.
    /// </summary>
    private Color IconColor
    {
        get
        {
            if (!this.Enabled)
            {
                return this.ColorTable.ButtonNormalDisabledColor;
            }

            return this.MouseIsOver || this.MouseIsPressed || this.Down
                ? this.ColorTable.ButtonNormalDownColor
                : this.ColorTable.ButtonNormalColor;
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            this.toolTip.Dispose();
        }
    }

    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
        base.SetBoundsCore(x, y, width, height, specified);
        // Clips the control to its client rectangle again after every bounds change, so the region
        // follows the new size.
        this.Region = new Region(this.ClientRectangle);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        this.OnPaintBackground(e);
        // Saving and restoring in finally keeps the anti-alias setting from reaching later
        // painting on the same Graphics, even when painting throws.
        var state = e.Graphics.Save();
        try
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            this.PaintFolderIcon(e);
            if (this.Focused && this.ShowFocusCues)
            {
                PaintFocus(e.Graphics, this.ClientRectangle);
            }
        }
        finally
        {
            e.Graphics.Restore(state);
        }
    }

    private void PaintFolderIcon(PaintEventArgs e)
    {
        const int iconWidth = 23;
        const int iconHeight = 18;
        const int cornerRadius = 4;
        const int tabWidth = 9;
        const int tabHeight = 4;
        const int tabSlant = 3;

        // Centers the icon horizontally with integer division: a 176-pixel-wide button gives (176
        // - 23) / 2 = 76. The top stays at 1, so the icon is not centered vertically.
        var left = (this.ClientRectangle.Width - iconWidth) / 2;
        var top = 1;

        using var pen = new Pen(this.IconColor, 2);
        using var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();

        // Each arc uses cornerRadius as its bounding width and height, and the path runs
        // counterclockwise around the outline from the bottom-left corner.
        var folderRect = new Rectangle(left, top, iconWidth, iconHeight);

        // Bottom left corner
        graphicsPath.AddArc(folderRect.Left, folderRect.Bottom - cornerRadius, cornerRadius, cornerRadius, 90, 90);

        // Left edge
        graphicsPath.AddLine(folderRect.Left, folderRect.Bottom - cornerRadius,
            folderRect.Left, folderRect.Top + cornerRadius);

        // Top left corner
        graphicsPath.AddArc(folderRect.Left, folderRect.Top, cornerRadius, cornerRadius, 180, 90);

        // Top edge with tab
        graphicsPath.AddLine(folderRect.Left + cornerRadius, folderRect.Top,
            folderRect.Left + tabWidth, folderRect.Top);
        // The slant forms the folder tab: with left 76, the top edge runs at y 1 up to x 85, drops
        // to (88, 5), then continues at y 5 to the right corner.
        graphicsPath.AddLine(folderRect.Left + tabWidth, folderRect.Top,
            folderRect.Left + tabWidth + tabSlant, folderRect.Top + tabHeight);
        graphicsPath.AddLine(folderRect.Left + tabWidth + tabSlant, folderRect.Top + tabHeight,
            folderRect.Right - cornerRadius, folderRect.Top + tabHeight);

        // Top right corner
        graphicsPath.AddArc(folderRect.Right - cornerRadius, folderRect.Top + tabHeight,
            cornerRadius, cornerRadius, 270, 90);

        // Right edge
        graphicsPath.AddLine(folderRect.Right, folderRect.Top + tabHeight + cornerRadius,
            folderRect.Right, folderRect.Bottom - cornerRadius);

        // Bottom right corner
        graphicsPath.AddArc(folderRect.Right - cornerRadius, folderRect.Bottom - cornerRadius,
            cornerRadius, cornerRadius, 360, 90);

        // Bottom edge
        graphicsPath.AddLine(folderRect.Right - cornerRadius, folderRect.Bottom,
            folderRect.Left + cornerRadius, folderRect.Bottom);

        // Joins the end of the bottom edge back to the start of the first arc, which closes the
        // outline.
        graphicsPath.CloseAllFigures();

        e.Graphics.DrawPath(pen, graphicsPath);

        // Plus sign in the center
        e.Graphics.DrawLine(pen, new Point(left + iconWidth / 2, 8), new Point(left + iconWidth / 2, 16));
        // Both bars are 8 pixels long and cross at (left + 11, 12). The y values are fixed, so
        // they sit inside the outline only because top is fixed at 1.
        e.Graphics.DrawLine(pen, new Point(left + iconWidth / 2 - 4, 12), new Point(left + iconWidth / 2 + 4, 12));
    }

    private static void PaintFocus(Graphics graphics, Rectangle bounds)
    {
        // Shrinks the rectangle by 2 on each side, so 176x26 becomes 172x22 at (2, 2).
        bounds.Inflate(-2, -2);
        ControlPaint.DrawFocusRectangle(graphics, bounds);
    }
}
