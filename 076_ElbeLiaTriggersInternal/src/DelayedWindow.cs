/*
 * Shows a modal WPF dialog owned by a Windows Forms parent after a one-second delay. The wait
 * cursor object created up front stays alive until the dialog is about to open.
 */
using System;
using System.ComponentModel;
using System.Timers;
using System.Windows;
using System.Windows.Interop;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Triggers.Internal;

internal static class DelayedWindow
{
    private static readonly TimeSpan StorylinePaintingDelayInterval = TimeSpan.FromSeconds(1);

    /// <summary>
    /// This prevents a flicker that occurs when dealing with this process and the alt+tab task switcher
    /// </summary>
    public static void ShowDelayed(System.Windows.Forms.IWin32Window parentWindow, Window dialog)
    {
        // With AutoReset false the timer fires once. If the parent implements ISynchronizeInvoke,
        // Elapsed is raised through it; otherwise it is raised on a thread-pool thread.
        var timer = new System.Timers.Timer(StorylinePaintingDelayInterval.TotalMilliseconds)
        {
            AutoReset = false,
            SynchronizingObject = parentWindow as ISynchronizeInvoke
        };

        var waitCursor = new WaitCursor();

        timer.Elapsed += delegate (object _, ElapsedEventArgs _)
        {
            timer.Dispose();
            // The dialog is shown through its own dispatcher, so ShowDialog runs on the dialog's
            // thread whichever thread raised Elapsed.
            dialog.Dispatcher.BeginInvoke(new Action(() =>
            {
                waitCursor.Dispose();
                new WindowInteropHelper(dialog).Owner = parentWindow.Handle;
                dialog.ShowDialog();
            }));
        };

        timer.Start();
    }
}
