/*
 * Produces an IJsonRpcConfiguration from Create.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

public interface IJsonRpcConfigurationFactory
{
    IJsonRpcConfiguration Create();
}
