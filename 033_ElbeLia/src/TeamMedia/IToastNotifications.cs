/*
 * Observable list of toast view models, with methods that add error, info and progress toasts,
 * each returning a toast view model, and a method that removes a toast.
 */
using Zaldaren.Collections.ObjectModel;
using System;

namespace ElbeLia.TeamMedia
{
    public interface IToastNotifications
    {
        ObservableCollection<ToastNotificationViewModel> Toasts { get; }

        ToastNotificationViewModel AddError(string text, Exception exception);

        ToastNotificationViewModel AddInfo(string text);

        ToastNotificationViewModel AddProgress(string text, MediaUploadProgressViewModel progress);

        void Remove( ToastNotificationViewModel toast);
    }
}
