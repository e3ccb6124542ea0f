/*
 * Holds a read-write 32-bit flag and raises a bool-carrying event when it changes.
 */
using System;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface IIs32BitEnabledSetting
    {
        event EventHandler<bool> Is32BitEnabledChanged;

        bool Is32BitEnabled { get; set; }
    }
}
