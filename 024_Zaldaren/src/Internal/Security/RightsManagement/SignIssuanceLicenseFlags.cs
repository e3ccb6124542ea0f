/*
 * Issuance-license signing options as single bits. For example, Online | AutoGenerateKey is 0x11.
 */
using System;

namespace Zaldaren.Internal.Security.RightsManagement;

[Flags]
internal enum SignIssuanceLicenseFlags : uint
{
    Online = 0x1u,
    Offline = 0x2u,
    Cancel = 0x4u,
    ServerIssuanceLicense = 0x8u,
    AutoGenerateKey = 0x10u,
    OwnerLicenseNoPersist = 0x20u
}
