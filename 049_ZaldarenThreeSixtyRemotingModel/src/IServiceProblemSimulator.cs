/*
 * Runs the chosen scenario and returns a string result through the completion source.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IServiceProblemSimulator
    {
        void RunScenarioAsync(
            ServiceProblemSimulatorScenario scenario,
            MarshalableCompletionSource<string> marshalableCompletionSource);
    }
}
