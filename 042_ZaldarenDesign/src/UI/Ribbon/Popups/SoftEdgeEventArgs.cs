/*
 * Carries a soft-edge type, fixed at construction, to event handlers.
 */
using Zaldaren.Enums;
using System;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class SoftEdgeEventArgs : EventArgs
{
    public SoftEdgeType Type { get; }

    public SoftEdgeEventArgs(SoftEdgeType type)
    {
        Type = type;
    }
}
