/*
 * Channel creation and shutdown contract; the out modifier makes TChannel covariant.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

[SuppressMessage("Microsoft.Design", "CA1050:DeclareTypesInNamespaces")]
public interface IChannelFactory<out TChannel>
{
    TChannel CreateChannel(
        EndpointAddress endpointAddress
        );

    void Close();

    void Abort();
}
