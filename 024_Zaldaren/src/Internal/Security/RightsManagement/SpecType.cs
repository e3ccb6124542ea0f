/*
 * Spec kinds: Unknown takes the implicit value 0 and FileName is set to 1 explicitly.
 */
namespace Zaldaren.Internal.Security.RightsManagement;

internal enum SpecType : uint
{
    Unknown,

    FileName = 1
}
