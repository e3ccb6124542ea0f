/*
 * Reports each form's show and close to DialogLifecycle as one session object. Modal forms open a
 * session in OnShown and close it on close. Modeless top-level forms open one when they become
 * visible and close it when hidden or when their handle is destroyed. Visibility changes caused by
 * the owner, flagged in WM_SHOWWINDOW, are ignored so minimizing an owner does not end the
 * session.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Dialogs;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms;

public class TrackedForm : Form
{
    /// <summary>
    /// Holds the open session, or null when none is published; every close path sets it back to
    /// null so a session is closed once.
    /// </summary>
    private Zaldaren.Dialogs.DialogLifecycleSession? dialogLifecycleSession;

    /// <summary>
    /// Set only while base code handles a WM_SHOWWINDOW that came from the owner or parent, so
    /// OnVisibleChanged raised inside that call can ignore it.
    /// </summary>
    private bool isShownOrHiddenWithOwner;
    private protected virtual string? DialogMessageBoxSource => null;

    protected override void OnShown(EventArgs e)
    {
        if (Modal)
        {
            // The true argument marks the session as modal; modeless forms pass false in
            // OnVisibleChanged.
            dialogLifecycleSession = DialogLifecycle.PublishShown(GetType(), true, DialogUiFramework.WinForms, DialogMessageBoxSource);
        }

        base.OnShown(e);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        if (!Modal && TopLevel && !isShownOrHiddenWithOwner)
        {
            if (Visible)
            {
                // The ??= keeps an existing session, so showing an already visible form again does
                // not publish a second one.
                dialogLifecycleSession ??= DialogLifecycle.PublishShown(GetType(), false, DialogUiFramework.WinForms, DialogMessageBoxSource);
            }
            else
            {
                dialogLifecycleSession?.Close(DialogLifecycleResult.None);
                dialogLifecycleSession = null;
            }
        }

        base.OnVisibleChanged(e);
    }

    protected override void OnHandleDestroyed(EventArgs e)
    {
        // A handle recreation is not a close; modal sessions are left for the closing handlers.
        if (!RecreatingHandle && !Modal)
        {
            dialogLifecycleSession?.Close(DialogLifecycleResult.None);
            dialogLifecycleSession = null;
        }

        base.OnHandleDestroyed(e);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        base.OnFormClosing(e);

        // Runs after the base handlers, so Cancel reflects their decision; the session is closed
        // here only when closing was cancelled on a modal form without a handle.
        if (e.Cancel && Modal && !IsHandleCreated)
        {
            dialogLifecycleSession?.Close(DialogResult.ToLifecycleResult());
            dialogLifecycleSession = null;
        }
    }

    protected override void OnClosed(EventArgs e)
    {
        base.OnClosed(e);
        dialogLifecycleSession?.Close(DialogResult.ToLifecycleResult());
        dialogLifecycleSession = null;
    }

    protected override void WndProc(ref Message m)
    {
        if (m.Msg == Constants.WM_SHOWWINDOW)
        {
            WmShowWindow(ref m);
        }
        else
        {
            base.WndProc(ref m);
        }
    }

    private void WmShowWindow(ref Message m)
    {
        var previous = isShownOrHiddenWithOwner;
        // A nonzero LParam marks a show or hide caused by the owner or parent; OR-ing keeps the
        // flag set if an outer call already set it.
        isShownOrHiddenWithOwner |= m.LParam != IntPtr.Zero;
        try
        {
            base.WndProc(ref m);
        }
        finally
        {
            // The earlier value is restored even if base handling throws, so later visibility
            // changes are tracked again.
            isShownOrHiddenWithOwner = previous;
        }
    }
}
