using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// A world-space transform (MS-EMF 2.2.28): the 2 by 2 linear part and the translation.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct XFORM
    {
        public float eM11;
        public float eM12;
        public float eM21;
        public float eM22;
        public float eDx;
        public float eDy;

        public Matrix ToMatrix() => new Matrix(eM11, eM12, eM21, eM22, eDx, eDy);
    }
}
