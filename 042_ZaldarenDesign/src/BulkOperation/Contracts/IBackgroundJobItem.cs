/*
 * Declares a background job item that raises status changes, can be canceled and is told when it
 * is unsubscribed.
 */
using System;

namespace Zaldaren.Design.BulkOperation.Contracts
{
    public interface IBackgroundJobItem
    {
        event EventHandler<BackgroundItemStatusChangedEventArgs> NotifyStatusChanged;
        void Cancel();
        void OnUnsubscribed();
    }
}
