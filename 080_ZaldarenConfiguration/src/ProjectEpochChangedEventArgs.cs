/*
 * Event arguments carrying a single flag, IsInProjectScope, fixed at construction.
 */
using System;

namespace Zaldaren.Configuration;

public sealed class ProjectEpochChangedEventArgs(bool isInProjectScope) : EventArgs
{
    public bool IsInProjectScope { get; } = isInProjectScope;
}
