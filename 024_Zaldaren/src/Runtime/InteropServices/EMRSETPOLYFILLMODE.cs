using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// EMR_SETPOLYFILLMODE: alternate or winding fill.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public sealed class EMRSETPOLYFILLMODE
    {
        // The record header (type and size) is not part of these classes: the metafile enumeration
        // hands the record data that follows it.
        public uint iMode;
    }
}
