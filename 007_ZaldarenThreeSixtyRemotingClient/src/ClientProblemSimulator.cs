using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Remoting.Client
{
    /// <summary>
    /// Local service to provide low level occurrences servicing <see cref="Zaldaren.ThreeSixty.Model.IClientProblemSimulator"/>
    /// </summary>
    internal sealed class ClientProblemSimulator : Zaldaren.ThreeSixty.Model.IClientProblemSimulator
    {
        /// <summary>
        /// The connection is used only to drop the client side; scenarios run through the remote
        /// simulator proxy instead.
        /// </summary>
        private readonly Internal.IRemotingConnection connection;
        /// <summary>
        /// In this module this is a JSON-RPC proxy, so scenarios execute inside the background
        /// service, not in this process.
        /// </summary>
        private readonly Zaldaren.ThreeSixty.Model.IServiceProblemSimulator serviceProblemSimulator;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="connection">
        ///     Remoting connection
        /// </param>
        /// <param name="serviceProblemSimulator">
        ///     Service problem simulator
        /// </param>
        public ClientProblemSimulator(
            Internal.IRemotingConnection connection,
            Zaldaren.ThreeSixty.Model.IServiceProblemSimulator serviceProblemSimulator)
        {
            this.connection = connection;
            this.serviceProblemSimulator = serviceProblemSimulator;
        }

        /// <summary>
        ///     Disconnect the client connection from the service.
        /// </summary>
        public void Disconnect()
        {
            connection.Disconnect();
        }

        /// <summary>
        ///     Force service to run one of several supported scenarios.
        /// </summary>
        /// <param name="scenario">Scenario to run.</param>
        /// <returns>
        ///     Task which completes once the scenario is completed.
        ///     <see langword="null" /> is succeeded, otherwise is error message.
        /// </returns>
        public Task<string> RunServiceScenarioAsync(Zaldaren.ThreeSixty.Model.ServiceProblemSimulatorScenario scenario)
        {
            return serviceProblemSimulator.RunScenarioAsync(scenario);
        }
    }
}
