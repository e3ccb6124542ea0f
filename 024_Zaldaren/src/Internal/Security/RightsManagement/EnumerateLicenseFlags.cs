/*
 * License enumeration options, each a separate power of two up to 0x1000. For example, Eul |
 * Expired yields 0x1020, and (flags & Eul) != 0 reads one bit back.
 */
using System;

namespace Zaldaren.Internal.Security.RightsManagement;

[Flags]
internal enum EnumerateLicenseFlags : uint
{
    Machine = 0x1u,
    GroupIdentity = 0x2u,
    GroupIdentityName = 0x4u,
    GroupIdentityLid = 0x8u,
    SpecifiedGroupIdentity = 0x10u,
    Eul = 0x20u,
    EulLid = 0x40u,
    ClientLicensor = 0x80u,
    ClientLicensorLid = 0x100u,
    SpecifiedClientLicensor = 0x200u,
    RevocationList = 0x400u,
    RevocationListLid = 0x800u,
    Expired = 0x1000u
}
