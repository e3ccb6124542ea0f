/*
 * A fill-docked tab control that draws a small toggle button in the top-right of its header, shown
 * only while tabs are visible and no floating timeline page carries a timeline tab command. Mouse
 * moves keep a hover flag current; each change of that flag swaps the tooltip and repaints. A
 * mouse down over the button runs the command passed to the constructor. That command's Updated
 * event triggers repaints so the drawn checked state stays current, and the subscription is
 * removed on dispose.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Controls;

namespace Zaldaren.Timeline.View;

public sealed class TimelineTabControl : FloatableTabControl
{
    private const int OnlyShowAtPlayheadLeft = 96;
    private const int OnlyShowAtPlayheadTop = 4;
    private const int OnlyShowAtPlayheadSize = 24;

    private CommandBase timelineTabCommand;
    private bool mouseIsOverOnlyShowAtPlayhead;

    /// <summary>
    /// This is also true when there are no floating pages at all, since Any over an empty sequence
    /// is false.
    /// </summary>
    public bool HasDockedTimelinePage => !floatingPages.OfType<TimelineTabPage>().Any(page => page.HasTimelineTabCommand);

    public TimelineTabControl(CommandBase timelineTabCommand = null)
    {
        this.timelineTabCommand = timelineTabCommand;
        if (timelineTabCommand is not null)
        {
            timelineTabCommand.Updated += TimelineTabCommand_Updated;
        }

        this.Dock = DockStyle.Fill;
        this.BackColor = System.Drawing.Color.Transparent;
        BorderStyle = TabBorderStyle.None;
    }

    private void TimelineTabCommand_Updated(object sender, CommandEventArgs e)
    {
        Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs mouseEventArgs)
    {
        base.OnMouseDown(mouseEventArgs);

        // The hover flag is only set while a docked timeline page exists, so a click here means
        // the button was drawn; with no command, Execute is skipped.
        if (ShowTabs && MouseIsOverOnlyShowAtPlayhead)
        {
            timelineTabCommand?.Execute();
            Invalidate();
        }
    }
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        // The cursor is read from Control.MousePosition and converted to client coordinates, not
        // taken from e.
        MouseIsOverOnlyShowAtPlayhead = ShowTabs && HasDockedTimelinePage && OnlyShowAtPlayheadRectangle.Contains(PointToClient(Control.MousePosition));
    }
    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);

        MouseIsOverOnlyShowAtPlayhead = false;
    }
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        if (ShowTabs)
        {
            PaintOnlyShowAtPlayheadButton(e.Graphics);
        }
    }
    /// <summary>
    /// For a client area 400 wide with Top 0, this gives a 24×24 square at x 304 and y 4, ending 72
    /// pixels from the right edge.
    /// </summary>
    private Rectangle OnlyShowAtPlayheadRectangle => new(ClientRectangle.Right - OnlyShowAtPlayheadLeft, ClientRectangle.Top + OnlyShowAtPlayheadTop, OnlyShowAtPlayheadSize, OnlyShowAtPlayheadSize);
    private void PaintOnlyShowAtPlayheadButton(Graphics g)
    {
        if (HasDockedTimelinePage)
        {
            MetroOnlyShowObjectsAtPlayheadButton.PaintOnlyShowObjectsAtPlayheadButton(g, OnlyShowAtPlayheadRectangle, timelineTabCommand?.Checked ?? false, MouseIsOverOnlyShowAtPlayhead);
        }
    }
    private bool MouseIsOverOnlyShowAtPlayhead
    {
        get
        {
            return mouseIsOverOnlyShowAtPlayhead;
        }
        set
        {
            // The flag only acts on a real change, so moves within the button do not reset the
            // tooltip or repaint each time; leaving sets empty tooltip text, and the delay keeps
            // the tooltip up for 10 seconds.
            if (mouseIsOverOnlyShowAtPlayhead != value)
            {
                ToolTip.AutoPopDelay = 10000;
                // On hover the tooltip shows the command's ToolTipTitle, or nothing when there is
                // no command.
                ToolTip.SetToolTip(this, value ? timelineTabCommand?.ToolTipTitle : string.Empty);
                mouseIsOverOnlyShowAtPlayhead = value;
                Invalidate();
            }
        }
    }

    public TimelineTabPage AddTab(string name, Control control, ICommand command, string floatingStateSetting, CommandBase timelineTabCommand)
    {
        // The command passed here goes to the page only; the control's own command field is
        // unchanged.
        var page = new TimelineTabPage(name, control, command, floatingStateSetting, timelineTabCommand);
        // The as cast yields null if the base result is not a TimelineTabPage.
        return base.AddTab(page) as TimelineTabPage;
    }
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            // The handler is removed so that later command updates no longer call Invalidate on
            // this disposed control.
            if (timelineTabCommand is not null)
            {
                timelineTabCommand.Updated -= TimelineTabCommand_Updated;
                timelineTabCommand = null;
            }
        }
    }
}
