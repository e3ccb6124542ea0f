using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// EMR_SELECTOBJECT: the index of an object in the handle table, or a stock object with the high bit set.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public sealed class EMRSELECTOBJECT
    {
        // The record header (type and size) is not part of these classes: the metafile enumeration
        // hands the record data that follows it.
        public uint ihObject;
    }
}
