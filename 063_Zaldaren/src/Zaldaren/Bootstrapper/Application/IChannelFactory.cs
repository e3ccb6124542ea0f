/*
 * Abstracts channel creation and shutdown, with TChannel covariant because it only appears as a
 * return type.
 */
using System.ServiceModel;

namespace Zaldaren.Bootstrapper.Application
{
    internal interface IChannelFactory<out TChannel>
    {
        TChannel CreateChannel(EndpointAddress endpointAddress);
        void Close();
        void Abort();
    }
}
