/*
 * Shows tray balloon notifications and respects the user's notification setting unless the caller
 * overrides it. Show logs, queues a task on the instance's ordered task scheduler and returns
 * without waiting. Inside the task the balloon is shown, and the task then blocks on a manual
 * reset event until the balloon is clicked or closed. The click and close handlers share one lock
 * with the event's disposal, so cleanup and a late event do not overlap.
 */
using System.Runtime.CompilerServices;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.Threading.TaskSchedulers;
using Zaldaren.Wpf;
using Serilog;
using Serilog.Core;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class TrayNotifier : ITrayNotifier
{
    private readonly INotifyIcon notifyIcon;
    private readonly global::Zaldaren.ThreeSixty.Design.ViewModel.INotificationSetting notificationSetting;
    private readonly ITaskFactory taskFactory;
    private readonly Func<bool, IManualResetEvent> manualResetEventFactory;
    private readonly ILogger logger;
    private static readonly TimeSpan DefaultBalloonDuration = TimeSpan.FromSeconds(30);
    /// <summary>
    /// Every notification task is queued on this one scheduler, and each task stays busy until its
    /// balloon is clicked or closed.
    /// </summary>
    private readonly OrderedTaskScheduler orderedTaskScheduler = new OrderedTaskScheduler();
    /// <summary>
    /// Guards resetEvent so that a handler's Set and the task's dispose-and-clear never run at the
    /// same time.
    /// </summary>
    private readonly object NotificationSyncLock = new object();

    public TrayNotifier(INotifyIcon notifyIcon, global::Zaldaren.ThreeSixty.Design.ViewModel.INotificationSetting notificationSetting, ITaskFactory taskFactory, Func<bool, IManualResetEvent> manualResetEventFactory, ILogger logger)
    {
        this.notifyIcon = notifyIcon;
        this.notificationSetting = notificationSetting;
        this.taskFactory = taskFactory;
        this.manualResetEventFactory = manualResetEventFactory;
        this.logger = logger;
    }

    public void Show(string text, bool overrideNotificationPreferences = false)
    {
        Show(Wpf.Properties.Resources.Landara, text, overrideNotificationPreferences);
    }

    public void Show(string title, string text, bool overrideNotificationPreferences = false, Action clickHandler = null, ToolTipIcon toolTipIcon = ToolTipIcon.Info)
    {
        // With the override, the notification is shown even when notifications are disabled or the
        // text is null or empty.
        if(!overrideNotificationPreferences)
        {
            if(!notificationSetting.IsNotificationEnabled ||
                string.IsNullOrEmpty(text))
            {
                logger.Information("Skipping tray notification {Title}, {Text}", title, text);
                return;
            }
        }

        logger.Information("Showing tray notification {Title}, {Text}", title, text);

        IManualResetEvent resetEvent = null;

        taskFactory.StartNew(() =>
            {
                // Created inside the task, so each queued notification waits on its own event.
                resetEvent = manualResetEventFactory(false);

                try
                {
                    // Local functions give the handlers names, so the same delegates can be
                    // removed again in the finally block.
                    void BalloonTipClicked(object sender, EventArgs args)
                    {
                        logger.Information("Tray notification clicked. {HandlerStatus}", clickHandler != null ? "Invoking handler" : "No handler specified");

                        // The click action runs before the event is signaled, so the task stays
                        // blocked until the caller's action returns.
                        clickHandler?.Invoke();

                        lock(NotificationSyncLock)
                        {
                            resetEvent?.Set();
                        }
                    }

                    void BalloonTipClosed(object sender, EventArgs args)
                    {
                        logger.Information("Tray notification closed");

                        lock(NotificationSyncLock)
                        {
                            resetEvent?.Set();
                        }
                    }

                    // Both handlers are attached before ShowBalloonTip, so a click or close that
                    // comes right after the balloon appears is not missed.
                    notifyIcon.BalloonTipClicked += BalloonTipClicked;
                    notifyIcon.BalloonTipClosed += BalloonTipClosed;

                    try
                    {
                    logger.Information("Showing tray notification.");

                    notifyIcon.ShowBalloonTip((int)DefaultBalloonDuration.TotalMilliseconds,
                        title, text, toolTipIcon);

                    logger.Information("Waiting for tray notification to be clicked or closed...");

                    // Blocks this task until either handler sets the event, since nothing else
                    // here signals it.
                    resetEvent.WaitOne();
                    }
                    catch(Exception ex)
                    {
                        // A failure in showing or waiting is only logged. Show's caller never sees
                        // it, because the started task is not awaited.
                        logger.Error(ex, "Failed to show tray notification.");
                    }
                    finally
                    {
                        // Removing both handlers, even after a failure, keeps a later balloon's
                        // click from also invoking this notification's click action.
                        notifyIcon.BalloonTipClicked -= BalloonTipClicked;
                        notifyIcon.BalloonTipClosed -= BalloonTipClosed;
                    }
                }
                finally
                {
                    // Disposing and nulling under the lock means a handler that still runs
                    // afterwards finds null and skips Set, rather than touching a disposed event.
                    lock(NotificationSyncLock)
                    {
                        resetEvent?.Dispose();
                        resetEvent = null;
                    }

                    logger.Information("Finished showing tray notification.");
                }
            },
            CancellationToken.None, TaskCreationOptions.None, orderedTaskScheduler);
    }
}
