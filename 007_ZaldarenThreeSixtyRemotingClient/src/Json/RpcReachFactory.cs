/*
 * Holds the publisher the caller passed in and exposes it; no remote call is made.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Client.Json
{
	internal class RpcReachFactory : IReachFactory
	{
		public IReachPublisher Publisher { get; }
		
		public RpcReachFactory(IReachPublisher publisher)
		{
			this.Publisher = publisher;
		}
	}
}
