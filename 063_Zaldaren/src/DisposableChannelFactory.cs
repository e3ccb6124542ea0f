/*
 * Wraps any IChannelFactory so it can sit in a using block. Dispose first tries a graceful Close
 * and falls back to Abort if that throws. The other members forward unchanged to the wrapped
 * factory.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

[SuppressMessage("Microsoft.Design", "CA1050:DeclareTypesInNamespaces")]
public sealed class DisposableChannelFactory<TChannel> : IDisposableChannelFactory<TChannel>, IChannelFactory<TChannel>, IDisposable
{
    private readonly IChannelFactory<TChannel> channelFactory;

    public DisposableChannelFactory(IChannelFactory<TChannel> channelFactory)
    {
        this.channelFactory = channelFactory;
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void Dispose()
    {
        try
        {
            this.channelFactory.Close();
        }
        catch
        {
            // The exception from Close is not rethrown; Abort is used instead so the factory is
            // still torn down.
            this.channelFactory.Abort();
        }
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
