/*
 * A trigger time value that can be compared for equality and may be unassigned.
 */
using System;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface ITriggerTime : IEquatable<ITriggerTime>
    {
        bool IsAssigned { get; }
    }
}
