/*
 * Pops up a text editor that reports its value through ValueUpdated and then hides. Enter, losing
 * focus and leaving commit, while Escape hides without reporting. The cancelled flag is set during
 * each hide, so the focus events that hiding raises do not report a second time. A PopupBehavior
 * exists only while the control is visible.
 */
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Windows.Forms;

namespace ElbeLia.Triggers.Internal.View;

// ReSharper disable once InconsistentNaming
internal sealed class TriggersListTextBox : MetroTextBox
{
    private PopupBehavior? popupBehavior;
    private bool cancelled;

    public event EventHandler? ValueUpdated;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        popupBehavior?.Dispose();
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
        else if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
        {
            NotifyValueUpdated();
        }

        // Once Escape or Enter has hidden the control, the key press is suppressed so the
        // character is not typed.
        if (Visible == false)
        {
            e.SuppressKeyPress = true;
        }
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        // Losing focus commits like Enter does. Leave does the same, and whichever comes first
        // reports the value.
        NotifyValueUpdated();
    }

    protected override void OnLeave(EventArgs e)
    {
        base.OnLeave(e);
        NotifyValueUpdated();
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

    private void NotifyValueUpdated()
    {
        if (cancelled || Visible == false)
        {
            return;
        }

        // Set before Invoke and Hide, so a handler or the hide itself re-entering here returns at
        // once.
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
