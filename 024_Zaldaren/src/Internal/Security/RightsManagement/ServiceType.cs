/*
 * Service kinds as bit flags 1, 2, 4 and 8, so Activation | Publishing is 0x5.
 */
using System;

namespace Zaldaren.Internal.Security.RightsManagement;

[Flags]
internal enum ServiceType : uint
{
    Activation = 0x1u,
    Certification = 0x2u,
    Publishing = 0x4u,
    ClientLicensor = 0x8u
}
