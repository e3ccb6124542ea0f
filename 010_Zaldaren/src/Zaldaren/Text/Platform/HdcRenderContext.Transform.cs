// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: the render context puts
// the renderer's transform on the device context until released.
using System.Drawing.Drawing2D;

namespace Zaldaren.Text.Platform
{
    internal unsafe partial class HdcRenderContext
    {
        public HdcRenderContext(HDC__* hdc, Matrix transform, tagLOGFONTW* logFont)
        {
            scope = new MatrixScope(hdc, transform);
            this.logFont = logFont;
        }

        private void Release()
        {
            scope?.Dispose();
            scope = null;
        }
    }
}
