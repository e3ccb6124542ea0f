/*
 * A ListView subclass that paints double-buffered, filters one notification message, and applies
 * the explorer visual theme once its window handle exists.
 */
using System;
using System.Windows.Forms;

using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms;

public sealed class ListViewEx : ListView
{
    public ListViewEx() : base()
    {
        SetStyle(
            ControlStyles.OptimizedDoubleBuffer |
            ControlStyles.AllPaintingInWmPaint, true);

        SetStyle(
            ControlStyles.EnableNotifyMessage,
            true);
    }


    protected override void OnNotifyMessage(Message m)
    {
        // Message 0x14 is dropped here; every other notification still reaches the base handler.
        if (m.Msg != 0x14) base.OnNotifyMessage(m);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        // Apply Win Theme
        UxTheme.SetWindowTheme(Handle, "explorer", null);
    }
}
