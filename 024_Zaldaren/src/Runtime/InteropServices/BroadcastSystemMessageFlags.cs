/*
 * Option bits for the Win32 BroadcastSystemMessage call, each a distinct bit so callers combine
 * them with bitwise OR.
 */
using System;

namespace Zaldaren.Runtime.InteropServices;

[Flags]
public enum BroadcastSystemMessageFlags : uint
{
    Query = 1,
    IgnoreCurrentTask = 2,
    FlushDisk = 4,
    NoHang = 8,
    PostMessage = 0x10,
    ForceIfHung = 0x20,
    NoTimeoutIfNotHung = 0x40,
    AllowSfw = 0x80,
    SendNotifyMessage = 0x100
}
