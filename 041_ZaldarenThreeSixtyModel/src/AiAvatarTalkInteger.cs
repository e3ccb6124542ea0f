/*
 * Plain MessagePack data types that pair a Delete and a Get action, each holding a Url and Method
 * string.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Passing true keys fields by property name, so renaming a property changes the serialized form.
/// </summary>
[MessagePackObject(true)]
public sealed class AiConnectAvatarVideoActions
{
    public AiConnectAvatarVideoAction Delete { get; set; }
    public AiConnectAvatarVideoAction Get { get; set; }
}

[MessagePackObject(true)]
public sealed class AiConnectAvatarVideoAction
{
    public string Url { get; set; }
    public string Method { get; set; }
}
