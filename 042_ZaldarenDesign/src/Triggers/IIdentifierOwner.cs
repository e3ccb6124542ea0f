using System;
using System.Collections.Generic;
namespace Zaldaren.Design.Triggers;

/// <summary>
/// Defines an object that exposes GUID identifiers and can replace them.
/// </summary>
internal interface IIdentifierOwner
{
    /// <summary>
    /// Gets every GUID contained in this object together with the <see cref="IIdentifierOwner"/> that owns it.
    /// </summary>
    IEnumerable<(Guid guid, IIdentifierOwner owner)> Guids { get; }

    /// <summary>
    /// Replaces every occurrence of <paramref name="oldGuid"/> in this object with <paramref name="newGuid"/>.
    /// </summary>
    void ReplaceGuidFast(Guid oldGuid, Guid newGuid);
}
