/*
 * Two service locations numbered 1 and 2. The enum's default value 0 matches neither member.
 */
namespace Zaldaren.Internal.Security.RightsManagement;

internal enum ServiceLocation : uint
{
    Internet = 0x1u,
    Enterprise = 0x2u
}
