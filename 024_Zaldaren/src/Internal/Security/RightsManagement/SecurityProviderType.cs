/*
 * A single provider type whose value is zero, which is also the enum's default.
 */
namespace Zaldaren.Internal.Security.RightsManagement;

internal enum SecurityProviderType : uint
{
    SoftwareSecRep = 0u
}
