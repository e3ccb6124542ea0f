/*
 * Tags a PROPSPEC union: Name (0) selects the name pointer and Id (1) selects the property ID.
 */
namespace Zaldaren.Internal.Interop
{
    using Zaldaren.Internal.WindowsBase;

    [FriendAccessAllowed]
    internal enum PropSpecType
    {
        Name = 0,
        Id = 1
    }
}
