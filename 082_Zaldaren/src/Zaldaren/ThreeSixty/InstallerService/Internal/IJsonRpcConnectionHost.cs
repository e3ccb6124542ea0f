namespace Zaldaren.ThreeSixty.InstallerService.Internal;

using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Doubles.Threading;

/// <summary>
/// Type which defines server side named pipe management.
/// </summary>
internal interface IJsonRpcConnectionHost
{
    /// <summary>
    /// Instructs the connection host to being to process connection attempts. This will be invoked on main launch
    /// and most likely used to create a completion source that can be used with invoke to wait till
    /// the server is available.
    /// </summary>
    /// <param name="service">Type which implements RPC service.</param>
    /// <param name="waitHandle">Handle which is signalled when the service is available.</param>
    /// <param name="cancellationToken">Allows <see cref="Task"/> to be cancelled when complete.</param>
    Task StartAsync(IJsonRpcService service, IWaitHandle waitHandle, CancellationToken cancellationToken);
}
