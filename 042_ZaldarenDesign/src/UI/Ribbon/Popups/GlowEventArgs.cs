/*
 * Event data carrying the single glow type chosen in a glow gallery.
 */
using System;

using Zaldaren.Enums;
using Zaldaren.Model;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class GlowEventArgs : EventArgs
{
    public GlowType Type { get; }

    public GlowEventArgs(GlowType type)
    {
        this.Type = type;
    }
}
