/*
 * Pops up a hot-key editor that reports its value through ValueUpdated and then hides. Losing
 * focus or leaving commits, while Escape hides without reporting. The cancelled flag guards both
 * paths, so a hide during Escape is not taken as a commit and one commit reports once. A
 * PopupBehavior exists only while the control is visible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using static System.Math;

namespace ElbeLia.Triggers.Internal.View;

internal sealed class TriggersListHotKey : Zaldaren.Windows.Forms.Metro.MetroHotKey
{
    private PopupBehavior? popupBehavior;
    /// <summary>
    /// True while a hide or report is running; NotifyValueUpdated returns at once while it is set.
    /// </summary>
    private bool cancelled;

    public event EventHandler? ValueUpdated;

    public TriggersListHotKey()
    {
        AllowSystemKeys = true;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        popupBehavior?.Dispose();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        using (var g = CreateGraphics())
        {
            // Each paint widens the control to fit the current keys' text plus padding and margin,
            // never below MinimumSize.Width.
            var widest = g.MeasureString(KeysToString(Keys), Font).Width + Padding.Horizontal + Margin.Horizontal;
            Width = Max(MinimumSize.Width, Convert.ToInt32(widest));
        }

        base.OnPaint(e);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);

        if (Visible)
        {
            popupBehavior = new PopupBehavior(this);
        }
        else
        {
            popupBehavior?.Dispose();
            popupBehavior = null;
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);

        if (e.KeyCode == Keys.Escape)
        {
            cancelled = true;

            try
            {
                Hide();
            }
            finally
            {
                cancelled = false;
            }
        }
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        NotifyValueUpdated();
    }

    protected override void OnLeave(EventArgs e)
    {
        base.OnLeave(e);
        NotifyValueUpdated();
    }

    private void NotifyValueUpdated()
    {
        // Hide can move focus and raise LostFocus or Leave again, and this guard stops that second
        // report.
        if (cancelled || !Visible)
        {
            return;
        }

        cancelled = true;

        try
        {
            ValueUpdated?.Invoke(this, EventArgs.Empty);
            Hide();
        }
        finally
        {
            cancelled = false;
        }
    }
}
