using System;
using System.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// The file context of a theme saved by an older version, which is read with the legacy
/// deserializer.
/// </summary>
public sealed class LegacyThemeFileContext : FileContext
{
    public LegacyThemeFileContext(SerializationBinder binder, Version sourceFileVersion, Version destinationFileVersion)
        : base(binder, sourceFileVersion, destinationFileVersion)
    {
    }
}
