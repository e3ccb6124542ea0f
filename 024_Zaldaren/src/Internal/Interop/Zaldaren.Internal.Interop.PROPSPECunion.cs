/*
 * Both fields sit at offset 0, so the union holds either a name pointer or a property ID, never
 * both; PROPSPEC.propType says which one to read.
 */
namespace Zaldaren.Internal.Interop
{
    using Zaldaren.Internal.WindowsBase;
    using System;
    using System.Runtime.InteropServices;

    [FriendAccessAllowed]
    [StructLayout(LayoutKind.Explicit)]
    internal struct PROPSPECunion
    {
        [FieldOffset(0)]
        internal IntPtr name;
        [FieldOffset(0)]
        internal uint propId;
    }
}
