/*
 * Broadcast recipient bits; AllComponents is zero, so ORing it adds nothing.
 */
using System;

namespace Zaldaren.Runtime.InteropServices;

[Flags]
public enum BroadcastSystemMessageRecipients : uint
{
    AllComponents = 0,
    Applications = 8,
    AllDesktops = 0x10
}
