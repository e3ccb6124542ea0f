using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// EMR_MOVETOEX: the new current position.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public sealed class EMRMOVETO
    {
        // The record header (type and size) is not part of these classes: the metafile enumeration
        // hands the record data that follows it.
        public System.Drawing.Point ptl;
    }
}
