/*
 * Adapts a WCF ChannelFactory to IChannelFactory, forwarding each member unchanged so code written
 * against the interface can use a real factory.
 */
using System.ServiceModel;

namespace Zaldaren.Bootstrapper.Application
{
    internal sealed class ChannelFactoryWrapper<TChannel> : IChannelFactory<TChannel>
    {
        private readonly ChannelFactory<TChannel> channelFactory;

        /// <summary>
        /// No null check here, so a null factory only fails when a member is first called.
        /// </summary>
        public ChannelFactoryWrapper(ChannelFactory<TChannel> channelFactory)
        {
            this.channelFactory = channelFactory;
        }

        public TChannel CreateChannel(EndpointAddress endpointAddress)
        {
            return channelFactory.CreateChannel(endpointAddress);
        }

        public void Close()
        {
            channelFactory.Close();
        }

        public void Abort()
        {
            channelFactory.Abort();
        }
    }
}
