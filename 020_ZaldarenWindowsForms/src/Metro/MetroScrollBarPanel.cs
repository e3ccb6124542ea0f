using System;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// A scrolling panel whose window's own scroll bars go through MetroScrollBarWrapper once its
/// handle exists, like the other Metro-scrolled windows.
/// </summary>
public class MetroScrollBarPanel : Panel
{
    private MetroScrollBarWrapper scrollBars;

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        scrollBars?.Dispose();
        scrollBars = new MetroScrollBarWrapper(Handle);
    }

    protected override void OnHandleDestroyed(EventArgs e)
    {
        scrollBars?.Dispose();
        scrollBars = null;
        base.OnHandleDestroyed(e);
    }
}
