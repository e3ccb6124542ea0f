using Zaldaren.ThreeSixty.Model;

using MessagePack;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

/// <summary>
/// FirstName and LastName are the message keys; renaming either breaks the other side.
/// </summary>
[MessagePackObject(keyAsPropertyName: true)]
public record RpcProfileMeta(string FirstName, string LastName) : IProfileMeta;
