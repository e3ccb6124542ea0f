/*
 * Options for license acquisition, each a separate bit, so they combine with bitwise OR.
 */
using System;

namespace Zaldaren.Internal.Security.RightsManagement;

[Flags]
internal enum AcquireLicenseFlags : uint
{
    NonSilent = 0x1u,
    NoPersist = 0x2u,
    Cancel = 0x4u,
    FetchAdvisory = 0x8u,
    NoUI = 0x10u
}
