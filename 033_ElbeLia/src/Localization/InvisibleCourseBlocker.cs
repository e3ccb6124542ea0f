/*
 * Implements a progress dialog that shows no window of its own. ShowCenteredDialog disables every
 * visible, enabled window of the current thread except the ones the caller wants kept usable. It
 * then runs a nested dispatcher frame until Close is called. While the frame runs, a timer fires
 * every 250 ms; when no kept window is visible, it shows the wait cursor and, at most once per
 * second, invokes the optional cancel-control callback. When the frame ends, the windows it
 * disabled are re-enabled and the cursor is released. Report does nothing, and DialogCanceled
 * ignores its subscribers.
 */
using System.Linq;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Threading;
using Zaldaren.Wpf.View;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;

namespace ElbeLia.Localization;

internal sealed class InvisibleCourseBlocker : IIndeterminateProgress
{
  private static readonly TimeSpan KeptWindowsCheckInterval = TimeSpan.FromMilliseconds(250);
  private static readonly TimeSpan ShowCancelControlInterval = TimeSpan.FromSeconds(1);

  public InvisibleCourseBlocker(
    Func<IReadOnlyCollection<nint>> windowsToKeepEnabled,
    IWaitCursor waitCursor,
    Action? showCancelControl = null)
  {
    this.windowsToKeepEnabled = windowsToKeepEnabled;
    this.waitCursor = waitCursor;
    this.showCancelControl = showCancelControl;
  }

  public void Report(ThreadedWaitDialogProgressData value) { }

  public void Close(bool dialogResult = true)
  {
    this.dialogResult = dialogResult;
    // The flag lets a Close that arrives before the frame exists stop ShowCenteredDialog from
    // pushing the frame at all.
    isClosed = true;
    if (frame != null)
    {
      frame.Continue = false;
    }
  }

  public bool? ShowCenteredDialog(Window parentWindow)
  {
    // The parent window is ignored, and this behaves the same as passing no parent handle.
    return ShowCenteredDialog(IntPtr.Zero);
  }

  public bool? ShowCenteredDialog(nint parentWindow)
  {
    var keptEnabled = windowsToKeepEnabled().Where(user32.IsWindowVisible).ToList();
    var disabled = DisableWindowsExcept(keptEnabled);

    IDisposable? cursor = null;
    Stopwatch? sinceShowAsked = null;

    void EnsureCursorVisible()
    {
      // While any kept window is visible, it acts as the visible UI, so the wait cursor is
      // dropped. It is shown again on a later tick if all kept windows become hidden.
      if (windowsToKeepEnabled().Any(user32.IsWindowVisible))
      {
        cursor?.Dispose();
        cursor = null;
        return;
      }

      cursor ??= waitCursor.Show();

      // Because sinceShowAsked starts as null, the callback runs on the first check with no kept
      // window visible. After that it runs again only once at least one second has passed since
      // the last call.
      if (showCancelControl != null
          && (sinceShowAsked == null || sinceShowAsked.Elapsed >= ShowCancelControlInterval))
      {
        sinceShowAsked = Stopwatch.StartNew();
        showCancelControl();
      }
    }

    EnsureCursorVisible();

    var keptWindowsCheck = new DispatcherTimer(
      KeptWindowsCheckInterval,
      DispatcherPriority.Background,
      (_, _) => EnsureCursorVisible(),
      Dispatcher.CurrentDispatcher);

    try
    {
      frame = new DispatcherFrame();
      // The event is queued rather than raised directly, so handlers run inside the pushed frame.
      // A handler that calls Close ends that frame instead of racing it.
      Dispatcher.CurrentDispatcher.BeginInvoke(() => InitialActivated?.Invoke(this, EventArgs.Empty));

      if (!isClosed)
      {
        Dispatcher.PushFrame(frame);
      }
    }
    finally
    {
      // The finally block undoes the blocking even if the frame throws: it stops the timer,
      // disposes the cursor, and re-enables only the windows this call disabled.
      keptWindowsCheck.Stop();
      cursor?.Dispose();

      foreach (var window in disabled)
      {
        user32.EnableWindow(window, true);
      }
    }

    return dialogResult;
  }

  private static List<nint> DisableWindowsExcept(IReadOnlyCollection<nint> keepEnabled)
  {
    var disabled = new List<nint>();

    user32.EnumThreadWindows(kernel32.GetCurrentThreadId(), (window, _) =>
    {
      if (user32.IsWindowVisible(window)
          && user32.IsWindowEnabled(window)
          && !keepEnabled.Contains(window))
      {
        user32.EnableWindow(window, false);
        disabled.Add(window);
      }

      // Returning 1 keeps the enumeration going through all of the thread's windows.
      return 1;
    }, (IntPtr)0);

    return disabled;
  }

  public event EventHandler? InitialActivated;

  public event EventHandler? DialogCanceled
  {
    add { }
    remove { }
  }

  public string? DialogTitle { get; set; }
  public string? Message { get; set; }
  public bool IsCancelEnabled { get; set; }

  private DispatcherFrame? frame;
  private bool isClosed;
  /// <summary>
  /// A dialog closed without an explicit result reports true.
  /// </summary>
  private bool dialogResult = true;
  private readonly Func<IReadOnlyCollection<nint>> windowsToKeepEnabled;
  private readonly IWaitCursor waitCursor;
  private readonly Action? showCancelControl;
}
