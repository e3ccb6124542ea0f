using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// The fixed part of an EMR_EXTTEXTOUTW record (MS-EMF 2.3.5.8): record header, bounds, graphics
    /// mode, scales and the text header; the characters follow it in the record.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public sealed class EMREXTTEXTOUTW
    {
        public int iType;
        public int nSize;
        public RECT rclBounds;
        public int iGraphicsMode;
        public float exScale;
        public float eyScale;
        public EMRTEXT emrtext;
    }
}
