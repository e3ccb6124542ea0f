using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// The text header of an EMF text record: reference point, character count, offsets of the
    /// string and the spacing array (from the record's start), options and clip rectangle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct EMRTEXT
    {
        public POINT ptlReference;
        public int nChars;
        public int offString;
        public int fOptions;
        public RECT rcl;
        public int offDx;
    }
}
