using Zaldaren.ThreeSixty.Model;
using MessagePack;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

/// <summary>
/// Data transformation object that represents a slide type.
/// </summary>
[MessagePackObject(true)]
public record RpcSlideType(string Value, SlideCategory Category);
