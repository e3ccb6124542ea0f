using System;
using System.Threading;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    /// <summary>
    /// Base of the remotable wrappers that raise events to clients in other processes. A client
    /// brackets its event subscriptions with BeginInit and EndInit; calls that start work wait for
    /// every open bracket to close, so no event of that work is raised before the client listens.
    /// A subscriber that can no longer be reached is removed when an event is raised.
    /// </summary>
    internal abstract class EventSource : DisposableMarshalByRefObject, Remoting.Model.IEventSource
    {
        private readonly object initializersLock = new object();
        private int openInitializers;

        protected EventSource(IClientInfo clientInfo)
        {
            ClientInfo = clientInfo;
        }

        protected IClientInfo ClientInfo { get; }

        public void BeginInit()
        {
            lock (initializersLock)
            {
                openInitializers++;
            }
        }

        public void EndInit()
        {
            lock (initializersLock)
            {
                if (openInitializers > 0)
                {
                    openInitializers--;
                }

                Monitor.PulseAll(initializersLock);
            }
        }

        protected void WaitForInitializers()
        {
            lock (initializersLock)
            {
                while (openInitializers > 0)
                {
                    Monitor.Wait(initializersLock);
                }
            }
        }

        protected void SafeInvoke<T>(T eventArgs, EventHandler<T> handler, Action<EventHandler<T>> remove)
        {
            foreach (EventHandler<T> invoker in handler.GetInvocationList())
            {
                try
                {
                    invoker(this, eventArgs);
                }
                catch (Exception)
                {
                    remove(invoker);
                }
            }
        }
    }
}
