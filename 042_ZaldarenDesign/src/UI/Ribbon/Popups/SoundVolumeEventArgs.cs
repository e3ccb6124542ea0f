/*
 * Carries one sound volume, fixed at construction, to event handlers.
 */
using Zaldaren.Design.Shapes;
using System;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class SoundVolumeEventArgs : EventArgs
{
    public SoundVolume Volume { get; }

    public SoundVolumeEventArgs(SoundVolume volume)
    {
        Volume = volume;
    }
}
