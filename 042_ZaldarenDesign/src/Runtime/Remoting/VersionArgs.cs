/*
 * Mutable value type carrying five integer version parts as public fields, all zero by default.
 */
namespace Zaldaren.Design.Runtime.Remoting
{
    public struct VersionArgs
    {
        public int Product;
        public int Major;
        public int Minor;
        public int Revision;
        public int Build;
    }
}
