using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// EMR_EXTCREATEPEN: a pen, its index in the handle table and the place of its pattern bitmap.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public sealed class EMREXTCREATEPEN
    {
        // The record header (type and size) is not part of these classes: the metafile enumeration
        // hands the record data that follows it.
        public uint ihPen;
        public uint offBmi;
        public uint cbBmi;
        public uint offBits;
        public uint cbBits;
        public EXTLOGPEN elp;
    }
}
