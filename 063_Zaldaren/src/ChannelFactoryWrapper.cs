/*
 * Adapts a WCF ChannelFactory to the IChannelFactory interface. It forwards channel creation,
 * Close and Abort straight to the wrapped factory, so callers can depend on the interface instead
 * of the concrete WCF class.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

[SuppressMessage("Microsoft.Design", "CA1050:DeclareTypesInNamespaces")]
public sealed class ChannelFactoryWrapper<TChannel> : IChannelFactory<TChannel>
{
    private readonly ChannelFactory<TChannel> channelFactory;

    public ChannelFactoryWrapper(ChannelFactory<TChannel> channelFactory)
    {
        this.channelFactory = channelFactory;
    }

    public TChannel CreateChannel(EndpointAddress endpointAddress)
    {
        return this.channelFactory.CreateChannel(endpointAddress);
    }

    public void Close()
    {
        this.channelFactory.Close();
    }

    public void Abort()
    {
        this.channelFactory.Abort();
    }
}
