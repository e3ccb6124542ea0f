using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// EMR_CREATEBRUSHINDIRECT: a brush and its index in the handle table.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public sealed class EMRCREATEBRUSHINDIRECT
    {
        // The record header (type and size) is not part of these classes: the metafile enumeration
        // hands the record data that follows it. The record's brush has a 32-bit hatch: packed
        // at 4, the brush starts right after the index as in the record.
        public uint ihBrush;
        public LOGBRUSH lb;
    }
}
