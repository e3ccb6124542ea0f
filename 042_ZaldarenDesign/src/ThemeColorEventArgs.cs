/*
 * Event data carrying the ThemeColor an event reports, set once at construction.
 */
using System;

namespace Zaldaren.Design;

public class ThemeColorEventArgs : EventArgs
{
    public ThemeColorEventArgs(ThemeColor color)
    {
        this.Color = color;
    }

    public ThemeColor Color { get; }
}
