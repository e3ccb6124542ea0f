/*
 * Holds one shared BufferedGraphicsContext, created by the static constructor and invalidated on
 * process exit or app-domain unload.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Drawing;

public static class BufferedGraphicsManager
{
    private static BufferedGraphicsContext bufferedGraphicsContext;

    public static BufferedGraphicsContext Current => bufferedGraphicsContext;

    static BufferedGraphicsManager()
    {
        // A failure subscribing to shutdown events is ignored, so the context is still created.
        try
        {
            AppDomain.CurrentDomain.ProcessExit += OnShutdown;
            AppDomain.CurrentDomain.DomainUnload += OnShutdown;
        }
        catch
        {
        }
        bufferedGraphicsContext = new BufferedGraphicsContext();
    }

    static void OnShutdown(object sender, EventArgs e)
    {
        Current.Invalidate();
    }
}
