/*
 * Serializable platform record of OS and type, keyed by property name.
 */
using Zaldaren.ThreeSixty.Model;

using MessagePack;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

[MessagePackObject(keyAsPropertyName: true)]
public record RpcPlatform(PlatformOs Os, PlatformType Type) : IPlatform
{
    /// <summary>
    /// Builds the record from both values of any IPlatform.
    /// </summary>
    public RpcPlatform(IPlatform platform) : this(platform.Os, platform.Type)
    {
    }
}
