/*
 * Interop layout of a blob: a byte count in cbSize and a pointer to the data.
 */
namespace Zaldaren.Internal.Interop
{
    using Zaldaren.Internal.WindowsBase;
    using System;

    [FriendAccessAllowed]
    internal struct BLOB
    {
        public uint cbSize;
        public IntPtr pBlobData;
    }
}
