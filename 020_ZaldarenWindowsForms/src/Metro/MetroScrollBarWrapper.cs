using System;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// Stand-in: paints a window's own (native, non-client) scroll bars in the Metro style through
/// native hooks that are not available here, so the window keeps its system scroll bars.
/// </summary>
public sealed class MetroScrollBarWrapper : IDisposable
{
    public MetroScrollBarWrapper(IntPtr handle)
    {
    }

    public void Dispose()
    {
    }
}
