using System;
using System.Runtime.Remoting.Channels;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Provides injection points for simulating problems within the service itself.
  /// </summary>
  /// <remarks>
  /// This is NOT intended to deal with network connectivity issues (like those which would be encountered
  /// during client-to-service communication via the IServiceMessenger instance) - for that, see <see cref="INetworkConnectivitySimulator"/>.
  /// </remarks>
  public interface IServiceProblemSimulator
  {
    #region Service Interactions

    /// <summary>
    /// To be invoked by the service upon first launch
    /// </summary>
    /// <param name="channel">The <see cref="IChannel"/> instance bound to the current service</param>
    void NotifyServiceStarted(IChannel channel);

    /// <summary>
    /// To be invoked by the service each time a client is detected
    /// </summary>
    /// <param name="info">The metadata for the client that has connected</param>
    /// <param name="factory">The client callback factory that the service can use to send messages to the original client</param>
    void NotifyClientConnected(IClientInfo info, MarshalByRefObject factory);

    #endregion Service Interactions

    #region Client Interactions

    /// <summary>
    /// Prompts the service to simulate the indicated scenario.
    /// </summary>
    Task<string> RunScenarioAsync(ServiceProblemSimulatorScenario scenario);

    #endregion Client Interactions
  }
}
