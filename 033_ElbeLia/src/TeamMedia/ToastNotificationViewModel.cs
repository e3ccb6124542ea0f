/*
 * Models one toast: its text, progress, icon, collected errors, an optional auto-close timer and
 * an optional details window. Toasts come only from the three factory methods. Each factory
 * supplies the parent list and the UI dispatcher, and for progress toasts also a details-window
 * factory. Setters return early on unchanged values and also raise notifications for the computed
 * properties that read them. Done ends a progress phase and may arm the two-second auto-close.
 * Close, called by the user or by that timer, closes any details window, removes the toast from
 * its parent and raises Closed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using static Zaldaren.Instances;

namespace ElbeLia.TeamMedia
{
    public sealed class ToastNotificationViewModel : NotifyPropertyChangedSource
    {
        private static TimeSpan DefaultAutoCloseIn => TimeSpan.FromSeconds(2);

        private string text = string.Empty;
        private int progress;
        /// <summary>
        /// Zero until first set; AutoCloseAsync rereads this value on every pass of its wait loop.
        /// </summary>
        private TimeSpan autoCloseIn;
        private bool hasIcon;
        private bool hasProgress;
        private bool isProgressIndeterminate;
        private bool canUndo;
        private bool canClose;
        /// <summary>
        /// Created lazily by ShowDetails, then closed and cleared by Close.
        /// </summary>
        private IToastNotificationDetailsWindow? detailsWindow;
        /// <summary>
        /// Non-null once the timer has started, which stops later AutoCloseIn changes from starting
        /// a second loop.
        /// </summary>
        private Task? autoCloseTask;
        /// <summary>
        /// Set by Close and checked by the timer, so a toast closed by hand is not closed a second
        /// time when the delay expires.
        /// </summary>
        private bool isClosed;

        private readonly IToastNotifications parent;
        private readonly Dispatcher dispatcher;
        private readonly Func<IToastNotificationDetailsWindow>? createDetailsDialogFunc;

        public string Text
        {
            get => text;
            set
            {
                if (text == value)
                {
                    return;
                }
                text = value;
                NotifyPropertyChanged();
            }
        }

        public int Progress
        {
            get => progress;
            set
            {
                if (progress == value)
                {
                    return;
                }
                progress = value;
                NotifyPropertyChanged();
            }
        }

        public bool HasProgress
        {
            get => hasProgress;
            set
            {
                if (hasProgress == value)
                {
                    return;
                }
                hasProgress = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("HasDetails");
                NotifyPropertyChanged(nameof(HasIconOrProgress));
            }
        }
        public bool IsProgressIndeterminate
        {
            get => isProgressIndeterminate;
            set
            {
                if (isProgressIndeterminate == value)
                {
                    return;
                }
                isProgressIndeterminate = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(HasDetails));
                NotifyPropertyChanged(nameof(HasIconOrProgress));
            }
        }

        public bool CanUndo
        {
            get => canUndo;
            set
            {
                if (canUndo == value)
                {
                    return;
                }
                canUndo = value;
                NotifyPropertyChanged();
            }
        }

        public bool CanClose
        {
            get => canClose;
            set
            {
                if (canClose == value)
                {
                    return;
                }
                canClose = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Write-only. The first change starts AutoCloseAsync, and later changes only move the
        /// deadline that the running loop checks. Setting TimeSpan.Zero on a fresh toast equals the
        /// default and starts nothing.
        /// </summary>
        private TimeSpan AutoCloseIn
        {
            set
            {
                if (autoCloseIn == value)
                {
                    return;
                }

                autoCloseIn = value;
                autoCloseTask ??= AutoCloseAsync();
                NotifyPropertyChanged();
            }
        }
        public bool HasIcon
        {
            get => hasIcon;
            set
            {
                if (hasIcon == value)
                {
                    return;
                }
                hasIcon = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(HasWarningIcon));
                NotifyPropertyChanged(nameof(HasDoneIcon));
                NotifyPropertyChanged(nameof(HasIconOrProgress));
            }
        }
        public bool HasIconOrProgress => HasProgress || HasIcon;
        /// <summary>
        /// True only for toasts built with a details factory, which among these factories means
        /// CreateProgress.
        /// </summary>
        public bool HasDetails => createDetailsDialogFunc is not null;

        public ObservableCollection<ToastNotificationErrorViewModel> Errors { get; } = new();
        public bool HasErrors => Errors.Count > 0;
        public bool HasWarningIcon => HasIcon && HasErrors;
        public bool HasDoneIcon => HasIcon && !HasErrors;

        public event EventHandler? Closed;

        private ToastNotificationViewModel(IToastNotifications parent, Dispatcher dispatcher, Func<IToastNotificationDetailsWindow>? createDetailsDialogFunc = null)
        {
            this.parent = parent;
            this.dispatcher = dispatcher;
            this.createDetailsDialogFunc = createDetailsDialogFunc;
        }

        public void AddError(string message, Exception? exception = null)
        {
            Errors.Add(new ToastNotificationErrorViewModel(message, exception));
            NotifyPropertyChanged(nameof(Errors));
            NotifyPropertyChanged(nameof(HasErrors));
            NotifyPropertyChanged(nameof(HasDetails));
        }

        /// <summary>
        /// Example: with useIcon true and no errors, the toast shows the done icon and closes
        /// itself two seconds later. With errors it shows the warning icon and stays open until
        /// closed.
        /// </summary>
        public void Done(bool useIcon)
        {
            HasIcon = useIcon;
            HasProgress = false;
            CanClose = true;
            if (!HasErrors)
            {
                AutoCloseIn = DefaultAutoCloseIn;
            }
        }

        /// <summary>
        /// The details window is closed first, and Closed fires only after the toast has left the
        /// parent list.
        /// </summary>
        public void Close()
        {
            detailsWindow?.Close();
            detailsWindow = null;
            isClosed = true;
            parent.Remove(this);
            OnClosed();
        }

        /// <summary>
        /// Reuses an open details window and builds a new one when none exists or the previous one
        /// is disposed. Does nothing for toasts without a details factory.
        /// </summary>
        public void ShowDetails()
        {
            if (createDetailsDialogFunc is null)
            {
                return;
            }
            if (detailsWindow?.IsDisposed ?? true)
            {
                detailsWindow = createDetailsDialogFunc.Invoke();
            }
            detailsWindow.Show();
        }

        /// <summary>
        /// Waits in a loop because the duration can grow in the meantime. Example: with 2 s set and
        /// 5 s assigned at 1.5 s, the first delay ends at 2 s; since 2 &lt; 5, it waits 3 s more. A
        /// shorter value set mid-wait does not cut the current delay short.
        /// </summary>
        private async Task AutoCloseAsync()
        {
            var stopWatch = Stopwatch.StartNew();
            var elapsed = stopWatch.Elapsed;
            while (autoCloseIn.TotalMilliseconds > elapsed.TotalMilliseconds)
            {
                await Task.Delay(autoCloseIn - elapsed).ConfigureAwait(true);
                elapsed = stopWatch.Elapsed;
            }
            // The final close runs through the dispatcher and is skipped if the toast is already
            // closed.
            dispatcher.Invoke(() =>
            {
                if (!isClosed)
                {
                    Close();
                }
            });
        }

        private void OnClosed() => Closed?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Error toasts can be closed by hand and never arm the timer, so they stay until the user
        /// closes them. Their exception is added to Errors, tagged and passed to ErrorReporter.
        /// </summary>
        internal static ToastNotificationViewModel CreateError(Dispatcher dispatcher, IToastNotifications parent, string text, Exception exception)
        {
            var viewModel = new ToastNotificationViewModel(parent, dispatcher)
            {
                text = text,
                CanClose = true,
            };
            viewModel.AddError(exception.Message, exception);
            exception.AddTag("TeamMedia");
            ErrorReporter.SendSilentlyAsync(exception);

            return viewModel;
        }

        /// <summary>
        /// Info toasts arm the two-second timer during construction, so they close themselves
        /// unless closed earlier.
        /// </summary>
        internal static ToastNotificationViewModel CreateInfo(Dispatcher dispatcher, IToastNotifications parent, string text) =>
            new(parent, dispatcher)
            {
                Text = text,
                CanClose = true,
                AutoCloseIn = DefaultAutoCloseIn
            };

        /// <summary>
        /// Whenever ShowDetails needs a window, the details factory builds a new MediaUploadDetails
        /// for the shared progress model, owned by ownerWindow. CanClose stays false until Done is
        /// called.
        /// </summary>
        internal static ToastNotificationViewModel CreateProgress(Window ownerWindow, Dispatcher dispatcher, IToastNotifications parent, string text, MediaUploadProgressViewModel progressViewModel) =>
            new(parent, dispatcher, () => new MediaUploadDetails(progressViewModel)
            {
                Owner = ownerWindow
            })
            {
                Text = text,
                HasProgress = true,
            };
    }
}
