/*
 * Hides a control when any mouse button goes down outside it. On construction it registers as an
 * application-wide message filter. It checks each client and non-client button-down message
 * against the control's client area at the cursor position. It never consumes a message, and
 * Dispose removes the filter.
 */
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using System;

namespace ElbeLia.Triggers.Internal.View;

internal sealed class PopupBehavior : IDisposable, IMessageFilter
{
    private readonly Control control;

    public PopupBehavior(Control control)
    {
        this.control = control;
        Application.AddMessageFilter(this);
    }

    public void Dispose()
    {
        Application.RemoveMessageFilter(this);
    }

    public bool PreFilterMessage(ref Message m)
    {
        switch ((Messages)m.Msg)
        {
            case Messages.WM_NCRBUTTONDOWN:
            case Messages.WM_NCMBUTTONDOWN:
            case Messages.WM_NCLBUTTONDOWN:
            case Messages.WM_RBUTTONDOWN:
            case Messages.WM_MBUTTONDOWN:
            case Messages.WM_LBUTTONDOWN:
                if (!control.ClientRectangle.Contains(control.PointToClient(Cursor.Position)))
                {
                    control.Hide();
                }

                break;
        }

        return false;
    }
}
