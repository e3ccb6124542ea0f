/*
 * Status codes 0 to 5 that fill the first argument of CallbackDelegate. They are sequential
 * values, not bit flags.
 */
namespace Zaldaren.Internal.Security.RightsManagement;

internal enum StatusMessage : uint
{
    ActivateMachine = 0x0u,
    ActivateGroupIdentity = 0x1u,
    AcquireLicense = 0x2u,
    AcquireAdvisory = 0x3u,
    SignIssuanceLicense = 0x4u,
    AcquireClientLicensor = 0x5u
}
