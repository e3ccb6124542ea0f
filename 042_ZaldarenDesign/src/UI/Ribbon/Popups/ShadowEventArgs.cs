/*
 * Event data carrying a single ShadowPreset, set in the constructor and read-only afterwards.
 */
using Zaldaren.Enums;
using System;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed class ShadowEventArgs: EventArgs
    {
        public ShadowPreset Preset { get; }

        public ShadowEventArgs(ShadowPreset preset)
        {
            Preset = preset;
        }
    }
}
