/*
 * Turns dialog lifecycle notifications into analytics events until disposed. The constructor
 * stores its services and then subscribes `Track`, which handles a shown or closed notification by
 * building a property dictionary and sending a "Dialog Shown" or "Dialog Closed" event. Any
 * failure while tracking is logged and reported in the background, and is not rethrown to the
 * observable.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using Zaldaren.Dialogs;
using Zaldaren.Model;
using Zaldaren.Utility;
using Microsoft.VisualStudio.Threading;
using Serilog;

namespace Zaldaren.Analytics
{
    public sealed class DialogAnalyticsTracker : IDisposable
    {
        private readonly IStandardAnalytics analytics;
        private readonly IErrorReporter errorReporter;

        private readonly ILogger logger;
        private readonly IDisposable subscription;

        public DialogAnalyticsTracker(
            IObservable<DialogLifecycleNotification> whenDialogLifecycleChanged,
            IStandardAnalytics analytics,
            IErrorReporter errorReporter,
            ILogger logger
        )
        {
            this.analytics = analytics;
            this.errorReporter = errorReporter;
            this.logger = logger;

            // The fields are assigned before subscribing, so that a notification delivered during
            // `Subscribe` itself already finds `analytics` and the other services set.
            subscription = whenDialogLifecycleChanged.Subscribe(Track);
        }

        public void Dispose()
        {
            // After this, no further notifications reach `Track`.
            subscription.Dispose();
        }

        private void Track(DialogLifecycleNotification notification)
        {
            try
            {
                switch (notification)
                {
                    case DialogShownNotification shown:
                        analytics.Track("Dialog Shown", CreateProperties(shown));
                        break;

                    // A closed event carries the shared properties plus the result and the
                    // duration.
                    case DialogClosedNotification closed:
                        var properties = CreateProperties(closed)
                            .SetItem("dialog_result", ToPropertyValue(closed.Result))
                            .SetItem("duration_ms", (long)closed.Duration.TotalMilliseconds);
                        analytics.Track("Dialog Closed", properties);
                        break;

                    default:
                        // Any other notification subtype lands in the catch below, so it is logged
                        // and reported but never tracked.
                        throw new ArgumentOutOfRangeException(nameof(notification));
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed here, so one bad notification does not end the
                // subscription.
                logger.Error(ex, "Error tracking dialog lifecycle notification for {DialogName}", notification.DialogName);

                errorReporter
                    .SendSilentlyAsync(ex)
                    .Forget();
            }
        }

        private static ImmutableDictionary<string, object> CreateProperties(DialogLifecycleNotification notification)
        {
            // Each `SetItem` returns a new immutable dictionary, so the shared `EmptyProperties`
            // value is never changed.
            var properties = AnalyticsHelper.EmptyProperties
                                            .SetItem("dialog_name", notification.DialogName)
                                            .SetItem("dialog_instance_id", notification.InstanceId.ToString())
                                            .SetItem("is_modal", notification.IsModal)
                                            .SetItem("ui_framework", ToPropertyValue(notification.UiFramework));

            // The `message_box_source` key is left out entirely when the source is null, rather
            // than stored with a null value.
            return notification.MessageBoxSource is null
                ? properties
                : properties.SetItem("message_box_source", notification.MessageBoxSource);
        }

        private static string ToPropertyValue(DialogUiFramework uiFramework)
        {
            return uiFramework switch
            {
                DialogUiFramework.WinForms => "winforms",
                DialogUiFramework.Wpf => "wpf",
                DialogUiFramework.Native => "native",
                _ => throw new ArgumentOutOfRangeException(nameof(uiFramework))
            };
        }

        private static string ToPropertyValue(DialogLifecycleResult result)
        {
            return result switch
            {
                DialogLifecycleResult.None => "none",
                DialogLifecycleResult.Ok => "ok",
                DialogLifecycleResult.Cancel => "cancel",
                DialogLifecycleResult.Yes => "yes",
                DialogLifecycleResult.No => "no",
                DialogLifecycleResult.Abort => "abort",
                DialogLifecycleResult.Retry => "retry",
                DialogLifecycleResult.Ignore => "ignore",
                _ => throw new ArgumentOutOfRangeException(nameof(result))
            };
        }
    }
}
