using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// EMR_LINETO: the point a line is drawn to.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public sealed class EMRLINETO
    {
        // The record header (type and size) is not part of these classes: the metafile enumeration
        // hands the record data that follows it.
        public System.Drawing.Point ptl;
    }
}
