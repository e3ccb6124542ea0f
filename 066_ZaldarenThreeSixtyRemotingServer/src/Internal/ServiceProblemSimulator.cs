/*
 * Exposes a model service-problem simulator to remoting clients; each scenario runs through
 * RemoteWorker, and its string result, or only the messages of its exceptions, are delivered
 * through the client's completion source.
 */
using System;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class ServiceProblemSimulator : MarshalByRefObject, Remoting.Model.IServiceProblemSimulator
    {
        private readonly ThreeSixty.Model.IServiceProblemSimulator simulator;

        public ServiceProblemSimulator(ThreeSixty.Model.IServiceProblemSimulator simulator)
        {
            this.simulator = simulator;
        }

        public void RunScenarioAsync(ServiceProblemSimulatorScenario scenario, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => simulator.RunScenarioAsync(scenario), marshalableCompletionSource, filterExceptions: true);
        }
    }
}
