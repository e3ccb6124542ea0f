/*
 * Bridges a model service-originated notifier to remoting clients. Notifications from the model
 * are re-raised to this wrapper's own subscribers, with failing subscribers removed along the way.
 * Sending starts the model send through RemoteWorker and raises the local event immediately. The
 * model subscription is held from construction until disposal.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal class ServiceOriginatedNotifier : EventSource, Remoting.Model.IServiceOriginatedNotifier
    {
        private readonly ThreeSixty.Model.IServiceOriginatedNotifier serviceOriginatedNotifier;

        public event EventHandler<EventArgs<string>> OnNotification;

        public ServiceOriginatedNotifier(ThreeSixty.Model.IServiceOriginatedNotifier serviceOriginatedNotifier, ThreeSixty.Model.IClientInfo clientInfo) : base(clientInfo)
        {
            this.serviceOriginatedNotifier = serviceOriginatedNotifier;
            // DisposeManagedResources unsubscribes, so the model notifier stops holding this
            // wrapper.
            this.serviceOriginatedNotifier.OnNotification += Notification;
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            serviceOriginatedNotifier.OnNotification -= Notification;
        }

        /// <summary>
        /// Does not wait for the send: the outcome reaches the client through the completion
        /// source, and the returned task is already complete. The local event fires with the same
        /// args right after the send has been started.
        /// </summary>
        public Task SendNotificationAsync(string args, MarshalableCompletionSource marshalableCompletionSource)
        {
            RemoteWorker.Run(taskFunction: () => this.serviceOriginatedNotifier.SendNotificationAsync(args), marshalableCompletionSource, filterExceptions: false);
            OnNotification?.Invoke(this, new EventArgs<string>(args));
            return Task.CompletedTask;
        }

        private void Notification(object sender, EventArgs<string> e)
        {
            // Reading the event into a local means the null check and the invocation both use the
            // same subscriber list, even if subscribers change meanwhile.
            var handler = OnNotification;
            if (handler != null)
            {
                // SafeInvoke is given a callback that removes failing invokers from the event
                // itself.
                this.SafeInvoke(e, handler, invoker => OnNotification -= invoker);
            }
        }
    }
}
