/*
 * Paints a small toggle button in the timeline panel header, to the left of the collapse button,
 * for the command that shows only objects at the playhead. Mouse moves update a hover flag, which
 * drives the tooltip and the repaint. A mouse-up while hovering runs the command instead of the
 * base handling. The command's Updated event is subscribed in the constructor and removed in
 * Dispose, and it repaints the panel so the drawn checked state follows the command.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Timeline.View;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Controls.CollapsiblePanel;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design;

public sealed class TimelinePanel : CollapsibleBottomTabPanel
{
    private readonly OnlyShowObjectsAtPlayheadCommand onlyShowObjectsAtPlayheadCommand;
    private bool mouseIsOverOnlyShowAtPlayhead;
    private ToolTipEx? toolTip;

    public TimelinePanel()
    {
        // AutoPopDelay is in milliseconds, so the tooltip stays up for ten seconds.
        this.toolTip = new ToolTipEx { AutoPopDelay = 10000 };
        this.onlyShowObjectsAtPlayheadCommand = Command.GetCommand<OnlyShowObjectsAtPlayheadCommand>();
        this.onlyShowObjectsAtPlayheadCommand.Updated +=
            this.OnlyShowObjectsAtPlayheadCommand_Updated;
    }

    /// <summary>
    /// The button is drawn and hit-tested only when the tab control is a TimelineTabControl with a
    /// docked timeline page.
    /// </summary>
    private bool DisplayOnlyShowAtPlayheadButton
        => this.TabControl is TimelineTabControl timelineTabControl &&
           timelineTabControl.HasDockedTimelinePage;

    /// <summary>
    /// This is a 22 by 22 square at the top edge, left of the collapse button: with Left 500 and
    /// Width 22 it starts at x = 500 - 22 - 18 = 460. It is empty when there is no collapse button,
    /// so nothing can be hovered.
    /// </summary>
    private Rectangle OnlyShowAtPlayheadRectangle
        => this.collapseButton == null
            ? Rectangle.Empty
            : new Rectangle(
                new Point(this.collapseButton.Left - this.collapseButton.Width - 18, 0),
                new Size(22, 22));

    private bool MouseIsOverOnlyShowAtPlayhead
    {
        get => this.mouseIsOverOnlyShowAtPlayhead;
        set
        {
            // Acting only on a change stops frequent mouse moves from resetting the tooltip and
            // repainting each time. Leaving the button clears the tooltip text to an empty string.
            if (this.mouseIsOverOnlyShowAtPlayhead != value)
            {
                this.toolTip!.SetToolTip(
                    this,
                    value ? this.onlyShowObjectsAtPlayheadCommand?.ToolTipTitle : string.Empty);
                this.mouseIsOverOnlyShowAtPlayhead = value;
                this.Invalidate();
            }
        }
    }

    protected override Image GetImage() => StockResources.GetSharedImage(StockImages.Timeline);

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        if (this.DisplayOnlyShowAtPlayheadButton)
            MetroOnlyShowObjectsAtPlayheadButton.PaintOnlyShowObjectsAtPlayheadButton(
                e.Graphics,
                this.OnlyShowAtPlayheadRectangle,
                this.onlyShowObjectsAtPlayheadCommand.Checked,
                this.MouseIsOverOnlyShowAtPlayhead);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        // The current cursor position is converted to client coordinates. When the button is
        // hidden, the flag is forced to false.
        this.MouseIsOverOnlyShowAtPlayhead = this.DisplayOnlyShowAtPlayheadButton &&
                                             this.OnlyShowAtPlayheadRectangle.Contains(
                                                 this.PointToClient(Control.MousePosition));
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        this.MouseIsOverOnlyShowAtPlayhead = false;
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        // A click on the button is consumed here, so the base panel never receives it.
        if (this.MouseIsOverOnlyShowAtPlayhead)
            this.onlyShowObjectsAtPlayheadCommand.Execute();
        else
            base.OnMouseUp(e);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // The tooltip is disposed and cleared, and the handler is detached, so the command's event
        // no longer references this panel.
        if (disposing)
        {
            this.toolTip?.Dispose();
            this.toolTip = null;
            this.onlyShowObjectsAtPlayheadCommand.Updated -=
                this.OnlyShowObjectsAtPlayheadCommand_Updated;
        }
    }

    private void OnlyShowObjectsAtPlayheadCommand_Updated(object? sender, CommandEventArgs e) => this.Invalidate();
}
