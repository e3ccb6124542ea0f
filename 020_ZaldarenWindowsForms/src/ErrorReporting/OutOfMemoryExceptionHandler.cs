/*
 * Subscribes in its constructor to the provider's out-of-memory event and answers each event with
 * a low-memory warning box. Warnings are throttled to one per minute, and events that arrive while
 * a warning is being handled are dropped rather than queued.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Doubles;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Properties;

namespace Zaldaren.Windows.Forms.ErrorReporting;

internal sealed class OutOfMemoryExceptionHandler
{
    private static readonly TimeSpan MinimumInterval = TimeSpan.FromMinutes(1);

    private readonly IEnvironment environment;

    private readonly IMessageBox messageBox;
    private int lastNotificationTickCount;
    private int notificationInProgress;

    public OutOfMemoryExceptionHandler(IEnvironment environment,
        IMessageBox messageBox,
        IOutOfMemoryExceptionNotificationProvider outOfMemoryExceptionNotificationProvider)
    {
        this.environment = environment;
        this.messageBox = messageBox;
        outOfMemoryExceptionNotificationProvider.OnOutOfMemoryException += OnOutOfMemoryException;
    }

    public void OnOutOfMemoryException(object sender, EventArgs e)
    {
        // The flag goes from 0 to 1 only if no other call holds it, so a second event during the
        // open box returns at once.
        if (Interlocked.CompareExchange(ref notificationInProgress, 1, 0) != 0)
            return;
        try
        {
            var now = environment.TickCount;
            // Zero means no warning has been shown yet. Example: last shown at 10,000 and now
            // 40,000 gives 30,000, which is under 60,000, so the event is skipped.
            if (lastNotificationTickCount != 0)
                if (now - lastNotificationTickCount < MinimumInterval.TotalMilliseconds)
                    return;
            messageBox.Show(Properties.Resources.LowMemoryWarningText, Properties.Resources.LowMemoryWarningCaption, MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            // The time is taken before the box opens, so the interval counts from when it was
            // shown, not when it was closed.
            lastNotificationTickCount = now;
        }
        finally
        {
            Interlocked.Exchange(ref notificationInProgress, 0);
        }
    }
}
