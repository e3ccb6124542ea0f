/*
 * Interop currency value, split into a low unsigned half and a high signed 32-bit half.
 */
namespace Zaldaren.Internal.Interop
{
    using Zaldaren.Internal.WindowsBase;

    [FriendAccessAllowed]
    internal struct CY
    {
        public uint Lo;
        public int Hi;
    }
}
