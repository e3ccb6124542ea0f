/*
 * Boolean 32-bit support setting that raises an event when it changes.
 */
using System;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    public interface IIs32BitEnabledSetting
    {
        event EventHandler<bool> Is32BitEnabledChanged;
        bool Is32BitEnabled { get; set; }
    }
}
