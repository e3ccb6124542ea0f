using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// A width and height in 32-bit integers (MS-EMF 2.2.22), as an extent of an EMF record.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SIZEL
    {
        public int x;
        public int y;

        public SIZEL(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
