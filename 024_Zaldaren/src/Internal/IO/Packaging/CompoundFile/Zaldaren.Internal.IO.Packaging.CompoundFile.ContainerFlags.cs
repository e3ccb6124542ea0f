/*
 * Container option bits, declared out of value order; for example, HostInBrowser | Writable gives
 * 3.
 */
namespace Zaldaren.Internal.IO.Packaging.CompoundFile
{
    using Zaldaren.Internal.WindowsBase;
    using System;

    [FriendAccessAllowed]
    [Flags]
    internal enum ContainerFlags : int
    {
        ExecuteInstrumentation = 16,
        HostInBrowser = 1,
        Metro = 8,
        Writable = 2,
    }
}
