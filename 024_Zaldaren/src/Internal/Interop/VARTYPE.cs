/*
 * Lists variant type codes, stored as 16 bits to match the native VARTYPE size.
 */
using Zaldaren.Internal.WindowsBase;

namespace Zaldaren.Internal.Interop;

[FriendAccessAllowed]
internal enum VARTYPE : short
{
    VT_I4 = 3,

    VT_BSTR = 8,

    VT_LPSTR = 30,

    VT_FILETIME = 64
}
