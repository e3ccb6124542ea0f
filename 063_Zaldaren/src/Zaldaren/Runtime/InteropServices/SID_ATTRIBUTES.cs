using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Bit flags combined with OR. SE_GROUP_LOGON_ID spans the two high bits.
/// </summary>
[Flags]
public enum SID_ATTRIBUTES : uint
{
    SE_GROUP_ENABLED = 0x00000004,
    SE_GROUP_ENABLED_BY_DEFAULT = 0x00000002,
    SE_GROUP_INTEGRITY = 0x00000020,
    SE_GROUP_INTEGRITY_ENABLED = 0x00000040,
    SE_GROUP_LOGON_ID = 0xC0000000,
    SE_GROUP_MANDATORY = 0x00000001,
    SE_GROUP_OWNER = 0x00000008,
    SE_GROUP_RESOURCE = 0x20000000,
    SE_GROUP_USE_FOR_DENY_ONLY = 0x00000010
}
