using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

#nullable enable

/// <summary>
///     Deserializes a <see cref="CopyPasteModel" />
/// </summary>
public sealed class CopyPasteStreamingDeserializable : IDeserializable
{
    /// <summary>
    /// True when the legacy deserializer path should be used; set only at construction.
    /// </summary>
    public bool UseLegacyDeserializer { get; }
}
#nullable restore
