/*
 * Event data holding a Rectangle location, which handlers may overwrite through its public setter.
 */
using System.Drawing;
using System;

namespace Zaldaren.Timeline.Events;

public sealed class BlankSelectorEventArgs : EventArgs
{
    public Rectangle Location { get; set; }

    public BlankSelectorEventArgs(Rectangle location)
    {
        Location = location;
    }
}
