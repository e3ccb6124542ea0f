/*
 * Simulates client problems, either a disconnect or a service scenario that yields a string
 * result.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IClientProblemSimulator
    {
        void Disconnect();
        Task<string> RunServiceScenarioAsync(ServiceProblemSimulatorScenario scenario);
    }
}
