/*
 * Decorates an IChannelFactory so it can be disposed, for example in a using block. Dispose
 * attempts a graceful Close and falls back to Abort if Close throws. CreateChannel, Close and
 * Abort forward unchanged to the inner factory.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

namespace Zaldaren.Bootstrapper.Application
{
    internal sealed class DisposableChannelFactory<TChannel> : IDisposableChannelFactory<TChannel>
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
                channelFactory.Close();
            }
            catch
            {
                // Using a catch-all because any exception may occur during Close() or Dispose().
                // Anything that occurs should cause an abort.
                channelFactory.Abort();
            }
        }

        public TChannel CreateChannel(EndpointAddress endpointAddress)
        {
            return channelFactory.CreateChannel(endpointAddress);
        }

        public void Close()
        {
            // Unlike Dispose, an explicit Close lets any exception reach the caller.
            channelFactory.Close();
        }

        public void Abort()
        {
            channelFactory.Abort();
        }
    }
}
