using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// EMR_SETVIEWPORTEXTEX: the viewport extent.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public sealed class EMRSETVIEWPORTEXTEX
    {
        // The record header (type and size) is not part of these classes: the metafile enumeration
        // hands the record data that follows it.
        public SIZEL szlExtent;
    }
}
