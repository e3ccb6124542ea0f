using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// EMR_POLYGON16: the bounds and the number of 16-bit points that follow.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public sealed class EMRPOLYGON16
    {
        // The record header (type and size) is not part of these classes: the metafile enumeration
        // hands the record data that follows it.
        public RECT rclBounds;
        public uint cpts;
    }
}
