/*
 * Interop counted array: the element count in cElems and a pointer to the elements.
 */
namespace Zaldaren.Internal.Interop
{
    using Zaldaren.Internal.WindowsBase;
    using System;

    [FriendAccessAllowed]
    internal struct CArray
    {
        public uint cElems;
        public IntPtr pElems;
    }
}
