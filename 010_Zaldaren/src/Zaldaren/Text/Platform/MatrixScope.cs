// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: sets the device
// context's world transform to a matrix until disposed.
using System.Drawing.Drawing2D;

namespace Zaldaren.Text.Platform
{
    internal unsafe class MatrixScope : TransformScopeBase
    {
        public MatrixScope(HDC__* hdc, Matrix matrix) : base(hdc)
        {
            var elements = matrix.Elements;
            var transform = new tagXFORM
            {
                eM11 = elements[0],
                eM12 = elements[1],
                eM21 = elements[2],
                eM22 = elements[3],
                eDx = elements[4],
                eDy = elements[5],
            };
            SetTransform(&transform);
        }
    }
}
