namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// An inclusive range of UTF-16 code units.
    /// </summary>
    public struct FontRange
    {
        public ushort Low;

        public ushort High;

        public bool Contains(ushort charCode) => charCode >= Low && charCode <= High;
    }
}
