using System.Threading;
using System.Windows.Forms;

namespace Zaldaren.Design;

/// <summary>
/// Thread checks of the theme commands, which redraw their ribbon icons only on a thread that may
/// paint them. Written from those callers.
/// </summary>
public static class ThreadExtensions
{
    /// <summary>
    /// A thread is quarantined from painting unless it is the calling thread and runs a Windows
    /// Forms message loop (the user interface thread).
    /// </summary>
    public static bool IsQuarantined(this Thread thread) =>
        thread != Thread.CurrentThread || !Application.MessageLoop;
}
