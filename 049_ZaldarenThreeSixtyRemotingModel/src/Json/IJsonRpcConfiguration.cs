/*
 * Supplies a named stream name and the MessagePack serializer options.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

public interface IJsonRpcConfiguration
{
    string NamedStreamName { get; }

    MessagePackSerializerOptions GetSerializerOptions();
}
