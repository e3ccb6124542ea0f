/*
 * Holds the visible toasts and acts as their parent. Each Add method builds a toast through the
 * matching factory, passing itself, the dispatcher and, for progress, the owner window. It then
 * appends the toast and returns it so callers can update it. Toasts remove themselves through
 * Remove when closed. Errors are logged as exceptions and info text as trace lines; progress
 * toasts are not logged here.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Threading;
using Zaldaren.Collections.ObjectModel;
using Zaldaren.Diagnostics;
using static Zaldaren.Instances;
using Zaldaren.Wpf.View;

namespace ElbeLia.TeamMedia
{
    public class ToastNotificationsViewModel : IToastNotifications
    {
        private readonly DialogWindow ownerWindow;
        private readonly Dispatcher dispatcher;
        private readonly TeamMediaDiagnosticsHelper diagnostics;

        [SuppressMessage("Design", "CA1002:Do not expose generic lists", Justification = "<Pending>")]
        public ObservableCollection<ToastNotificationViewModel> Toasts { get; } = new();

        public ToastNotificationsViewModel(DialogWindow ownerWindow, TeamMediaDiagnosticsHelper diagnostics, Dispatcher dispatcher)
        {
            this.ownerWindow = ownerWindow;
            this.diagnostics = diagnostics;
            this.dispatcher = dispatcher;
        }

        public ToastNotificationViewModel AddError(string text, Exception exception)
        {
            // The exception is logged here and is also tagged and reported inside CreateError.
            diagnostics.LogException(exception, assert: true);
            var toast = ToastNotificationViewModel.CreateError(dispatcher, this, text, exception);
            Toasts.Add(toast);
            return toast;
        }

        public ToastNotificationViewModel AddInfo(string text)
        {
            diagnostics.LogTrace(text);
            var toast = ToastNotificationViewModel.CreateInfo(dispatcher, this, text);
            Toasts.Add(toast);
            return toast;
        }

        public ToastNotificationViewModel AddProgress(string text, MediaUploadProgressViewModel progress)
        {
            var toast = ToastNotificationViewModel.CreateProgress(ownerWindow, dispatcher, this, text, progress);
            Toasts.Add(toast);
            return toast;
        }

        public void Remove(ToastNotificationViewModel toast) => Toasts.Remove(toast);
    }
}
