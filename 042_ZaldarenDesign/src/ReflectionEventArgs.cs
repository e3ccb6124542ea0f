/*
 * Carries one read-only ReflectionType value as event data for event handlers.
 */
using System;
using Zaldaren.Enums;

namespace Zaldaren.Design;

public sealed class ReflectionEventArgs : EventArgs
{
    public ReflectionType Type { get; }

    public ReflectionEventArgs(ReflectionType type)
    {
        Type = type;
    }
}
