/*
 * Bridges a model notifications service to remote clients. Queries and mark-shown calls run
 * through RemoteWorker, with results sent to the client's completion source. The model's Updated
 * event is re-raised to this object's subscribers until disposal unsubscribes from it.
 */
using System;
using INotifications = Zaldaren.ThreeSixty.Remoting.Model.INotifications;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    using Model = ThreeSixty.Model.INotifications;

    internal sealed class Notifications : EventSource, INotifications
    {
        public event EventHandler<ThreeSixty.Model.EventArgs<string>> Updated;

        /// <summary>
        /// Typed through the Model alias declared inside the namespace, which names the model
        /// INotifications interface.
        /// </summary>
        private readonly Model notifications;

        public Notifications(Model notifications, ThreeSixty.Model.IClientInfo clientInfo) : base(clientInfo)
        {
            this.notifications = notifications;
            // A named method is subscribed rather than a lambda, so that DisposeManagedResources
            // can remove this exact delegate later.
            this.notifications.Updated += NotificationsUpdated;
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            // Runs after the base cleanup. Once this line removes the handler, model updates no
            // longer reach this object's Updated subscribers.
            notifications.Updated -= NotificationsUpdated;
        }

        public void GetAvailableNotificationsAsync(Remoting.Model.MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => notifications.GetAvailableNotificationsAsync(), marshalableCompletionSource);
        }

        public void MarkShownAsync(string notificationId, Zaldaren.ThreeSixty.Remoting.Model.MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(() => notifications.MarkShownAsync(notificationId), marshalableCompletionSource);
        }

        private void NotificationsUpdated(object sender, ThreeSixty.Model.EventArgs<string> e)
        {
            var handler = Updated;
            if (handler != null)
            {
                // Passes the model's args object through as is. SafeInvoke receives a callback
                // that unsubscribes a given handler from Updated.
                this.SafeInvoke(e, handler, invoker => Updated -= invoker);
            }
        }
    }
}
