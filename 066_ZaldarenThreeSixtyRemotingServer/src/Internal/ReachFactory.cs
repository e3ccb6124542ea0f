/*
 * Wraps a Reach factory's publisher once in the constructor. It exposes only the remoting
 * publisher; the model interface's publisher throws.
 */
using System;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class ReachFactory : MarshalByRefObject, IReachFactory
    {
        private readonly IReachPublisher publisher;

        public ReachFactory(ThreeSixty.Model.IReachFactory factory)
        {
            publisher = new ReachPublisher(factory.Publisher);
        }

        IReachPublisher IReachFactory.Publisher => publisher;
        /// <summary>
        /// Callers must use the remoting publisher view; this view always throws.
        /// </summary>
        ThreeSixty.Model.IReachPublisher ThreeSixty.Model.IReachFactory.Publisher => throw new NotSupportedException();
    }
}
