/*
 * Relays a model network-environment manager to remote clients. The model's change event is
 * re-raised through the inherited EventSource machinery. Each async operation first calls the
 * inherited WaitForInitializers and is then started through RemoteWorker, which delivers the
 * outcome to the completion source the client passed in.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using INetworkEnvironmentManager = Zaldaren.ThreeSixty.Remoting.Model.INetworkEnvironmentManager;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class NetworkEnvironmentManager : EventSource, INetworkEnvironmentManager
    {
        private readonly ThreeSixty.Model.INetworkEnvironmentManager networkEnvironmentManager;

        public event EventHandler<ThreeSixty.Model.EventArgs<string>> NetworkEnvironmentChanged;

        public NetworkEnvironmentManager(ThreeSixty.Model.INetworkEnvironmentManager networkEnvironmentManager, ThreeSixty.Model.IClientInfo clientInfo) : base(clientInfo)
        {
            this.networkEnvironmentManager = networkEnvironmentManager;
            // Subscribed with an anonymous lambda, so no reference to this handler is kept that
            // could later be passed to -=.
            this.networkEnvironmentManager.NetworkEnvironmentChanged += (_, args) =>
            {
                // Copying the event to a local before the null check means a handler removed
                // concurrently cannot cause a NullReferenceException between the check and the
                // call.
                var handler = NetworkEnvironmentChanged;
                if (handler != null)
                {
                    // The value is rewrapped in new event args instead of forwarding the inner
                    // args. SafeInvoke is also given a callback that unsubscribes a given handler
                    // from this class's event.
                    this.SafeInvoke(EventArgs.Create(args.Value), handler, invoker => NetworkEnvironmentChanged -= invoker);
                }
            };
        }

        /// <summary>
        /// Returns nothing itself, and the environment string reaches the caller through the
        /// completion source. The lambda defers the model call so that RemoteWorker is the one to
        /// start it.
        /// </summary>
        public void GetEnvironmentAsync(Remoting.Model.MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            WaitForInitializers();
            RemoteWorker.Run(() => networkEnvironmentManager.GetEnvironmentAsync(), marshalableCompletionSource);
        }

        /// <summary>
        /// useStage is forwarded as is. The non-generic completion source carries no result value.
        /// </summary>
        public void SetEnvironmentAsync(bool useStage, Zaldaren.ThreeSixty.Remoting.Model.MarshalableCompletionSource marshalableCompletionSource)
        {
            WaitForInitializers();
            RemoteWorker.Run(() => networkEnvironmentManager.SetEnvironmentAsync(useStage), marshalableCompletionSource);
        }

        public void SwitchEnvironmentAsync(Zaldaren.ThreeSixty.Remoting.Model.MarshalableCompletionSource marshalableCompletionSource)
        {
            WaitForInitializers();
            RemoteWorker.Run(() => networkEnvironmentManager.SwitchEnvironmentAsync(), marshalableCompletionSource);
        }

        public void ReloadAsync(Zaldaren.ThreeSixty.Remoting.Model.MarshalableCompletionSource marshalableCompletionSource)
        {
            WaitForInitializers();
            RemoteWorker.Run(() => networkEnvironmentManager.ReloadAsync(), marshalableCompletionSource);
        }
    }
}
