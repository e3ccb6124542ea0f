using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// EMR_POLYPOLYGON16: the bounds, the number of polygons and of points; the point counts and the 16-bit points follow.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public sealed class EMRPOLYPOLYGON16
    {
        // The record header (type and size) is not part of these classes: the metafile enumeration
        // hands the record data that follows it.
        public RECT rclBounds;
        public uint nPolys;
        public uint cpts;
    }
}
