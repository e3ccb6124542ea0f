/*
 * Pairs an old Guid with a new one. The old value is fixed at construction, while SetNewGuid can
 * replace the new value later.
 */
using System;

namespace ElbeLia.Import.StoryLine;

/// <summary>
/// Represents an Id Match
/// </summary>
internal sealed class OldNewGuid
{
    public OldNewGuid(Guid oldguid, Guid newguid)
    {
        OldGuid = oldguid;
        NewGuid = newguid;
    }

    public Guid OldGuid { get; private set; }
    public Guid NewGuid { get; private set; }

    internal void SetNewGuid(Guid value)
    {
        NewGuid = value;
    }
}
