/*
 * Immutable dictionary key that pairs a parent node GUID with a child id string. Default struct
 * equality compares both values.
 */
using System;

namespace Zaldaren.Globalization.Internal.Word;

internal readonly struct CompositeId
{
    public CompositeId(Guid parentGuid, string child)
    {
        this.ParentGuid = parentGuid;
        this.Child = child;
    }

    public Guid ParentGuid { get; }

    public string Child { get; }
}
