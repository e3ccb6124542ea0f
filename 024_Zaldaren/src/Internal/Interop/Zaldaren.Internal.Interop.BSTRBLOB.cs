/*
 * Interop layout of a BSTR blob: a byte count and a data pointer.
 */
namespace Zaldaren.Internal.Interop
{
    using Zaldaren.Internal.WindowsBase;
    using System;

    [FriendAccessAllowed]
    internal struct BSTRBLOB
    {
        public uint cbSize;
        public IntPtr pData;
    }
}
