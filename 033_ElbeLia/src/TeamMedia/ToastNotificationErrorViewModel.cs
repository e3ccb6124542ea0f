/*
 * Immutable entry in a toast's error list: a message and an optional exception, both fixed by the
 * constructor.
 */
using System;

namespace ElbeLia.TeamMedia
{
    public sealed class ToastNotificationErrorViewModel : NotifyPropertyChangedSource
    {
        public string Message { get; }
        public Exception? Exception { get; }

        public ToastNotificationErrorViewModel(string message, Exception? exception)
        {
            Message = message;
            Exception = exception;
        }
    }
}
