using System;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Lets a remote event call back into this process: the event is subscribed with
    /// <see cref="EventHandlerCallback"/> of this remotable object, which passes it on to the local
    /// handler.
    /// </summary>
    public sealed class EventWrapper<T> : MarshalByRefObject
    {
        private readonly EventHandler<T> handler;

        public EventWrapper(EventHandler<T> handler)
        {
            this.handler = handler;
        }

        public void EventHandlerCallback(object sender, T args)
        {
            handler(sender, args);
        }
    }
}
