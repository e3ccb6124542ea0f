/*
 * Property specifier: propType, a PropSpecType value, says whether the union holds a name or an
 * ID.
 */
namespace Zaldaren.Internal.Interop
{
    using Zaldaren.Internal.WindowsBase;

    [FriendAccessAllowed]
    internal struct PROPSPEC
    {
        internal uint propType;
        internal Zaldaren.Internal.Interop.PROPSPECunion union;
    }
}
