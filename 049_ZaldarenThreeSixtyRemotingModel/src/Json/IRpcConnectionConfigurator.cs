/*
 * Configures the factories for the given client info and turns on trace logging, each call
 * returning a bool.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

public interface IRpcConnectionConfigurator
{
    Task<bool> ConfigureFactoriesAsync(ClientInfo info);

    Task<bool> EnableTraceLoggingAsync();
}
