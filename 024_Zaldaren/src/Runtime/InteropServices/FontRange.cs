namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// A run of Unicode code points a font covers, first and last inclusive.
    /// </summary>
    public struct FontRange
    {
        public ushort Low;
        public ushort High;

        public bool Contains(ushort charCode) => charCode >= Low && charCode <= High;
    }
}
