/*
 * Adds an Updated event to an event source. Subclasses call NotifyUpdated, and the event is raised
 * through SafeInvoke.
 */
using System;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal abstract class Updateable : EventSource
    {
        protected Updateable(ThreeSixty.Model.IClientInfo clientInfo) : base(clientInfo)
        {
        }

        public event EventHandler<EventArgs> Updated;

        protected void NotifyUpdated()
        {
            OnUpdated(EventArgs.Empty);
        }

        private void OnUpdated(EventArgs eventArgs)
        {
            var handler = Updated;
            if (handler != null)
            {                
                // SafeInvoke is handed a callback that unsubscribes a given handler, so it can
                // drop individual handlers it decides to remove.
                SafeInvoke(eventArgs, handler, invoker => Updated -= invoker);
            }
        }
    }
}
