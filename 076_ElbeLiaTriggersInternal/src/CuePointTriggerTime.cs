/*
 * Represents a trigger time pinned to a cue point, where identity is the cue point id alone. Two
 * instances with the same id are equal and share a hash code even when their Time or IsAssigned
 * differ.
 */
using System;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal;

internal sealed class CuePointTriggerTime : ITriggerTime, IEquatable<ITriggerTime>
{
    public bool IsAssigned { get; }

    public int CuePointId { get; }

    public double Time { get; }

    /// <summary>
    /// Shared unassigned value. Because equality looks only at the id, any instance created with
    /// this same id compares equal to it, whatever its time or flag.
    /// </summary>
    public static readonly ITriggerTime Unassigned = new CuePointTriggerTime(int.MinValue + 1, 0, false);
    
    public CuePointTriggerTime(int cuePointId, double time, bool isAssigned)
    {
        CuePointId = cuePointId;
        Time = time;
        IsAssigned = isAssigned;
    }

    /// <summary>
    /// Only another CuePointTriggerTime can match; null or any other ITriggerTime implementation
    /// gives false.
    /// </summary>
    public bool Equals(ITriggerTime other)
    {
        return other is CuePointTriggerTime cuePoint 
               && Equals(cuePoint);
    }

    public override bool Equals(object obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        return obj is CuePointTriggerTime cuePoint 
               && Equals(cuePoint);
    }

    /// <summary>
    /// Time and IsAssigned are ignored here, which keeps equality consistent with GetHashCode
    /// returning the raw id.
    /// </summary>
    private bool Equals(CuePointTriggerTime other)
    {
        return CuePointId == other.CuePointId;
    }

    public override int GetHashCode()
    {
        return CuePointId;
    }
}
