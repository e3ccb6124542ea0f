using System.Drawing.Drawing2D;
using System.Drawing;

using Zaldaren.Dialogs;
using Zaldaren.Runtime.InteropServices;
using System;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

[DialogAnalyticsIgnore]
internal sealed class HookForm : Form
{
    private readonly Form parentform;

    public HookForm(Form parent)
    {
        this.parentform = parent;
        this.StartPosition = FormStartPosition.Manual;
        this.FormBorderStyle = FormBorderStyle.None;
        this.ShowInTaskbar = false;
        // Starts out covering the full virtual screen across all monitors.
        this.Bounds = SystemInformation.VirtualScreen;
        SendToBack();
    }

    protected override void WndProc(ref Message m)
    {
        // 0x14 is WM_ERASEBKGND; skipping the erase stops the overlay from painting over the
        // screen beneath it.
        if (m.Msg == 0x14)
        {
            // cancel erase background
            m.Result = new IntPtr(1);
        }
        else
        {
            base.WndProc(ref m);
        }
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        if (Visible)
        {
            // we are expanding to cover the whole virtual screen
            Rectangle r = SystemInformation.VirtualScreen;

            // need to make absolute, since .NET thinks this window should be 
            // flipped as an rtl window.
            user32.MoveWindow(Handle, r.Left, r.Top, r.Width, r.Height, true);

            // exclude our tooltip window from this clipping
            Region oldreg = this.Region;

            // the whole client area is the region of parent window, but not this children
            Region rgn = new Region(this.ClientRectangle);

            // Moves the parent's bounds into this window's client coordinates; for example, a left
            // of -1920 is added back.
            r = this.parentform.DesktopBounds;
            r.Offset(-Left, -Top);

            // exclude parent form
            rgn.Exclude(r);

            // Setting Region transfers ownership of rgn to the form, and the previous region is
            // then disposed.
            Region = rgn;

            if (oldreg != null)
            {
                oldreg.Dispose();
            }
        }
        else
        {
            // When hidden, the window shrinks to zero size so it cannot catch input or cover
            // anything.
            user32.MoveWindow(Handle, 0, 0, 0, 0, false);

            // make sure that we see through this window
            user32.RedrawWindow(user32.GetDesktopWindow(), IntPtr.Zero, IntPtr.Zero, RedrawWindowFlag.Invalidate
                                                                                     | RedrawWindowFlag.Erase
                                                                                     | RedrawWindowFlag.AllChildren
                                                                                     | RedrawWindowFlag.UpdateNow);

        }

        base.OnVisibleChanged(e);
    }
}
