// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: moves the device
// context's drawing by an offset (in its current coordinates) until disposed.
using System.Drawing;

namespace Zaldaren.Text.Platform
{
    internal unsafe class TranslationScope : TransformScopeBase
    {
        public TranslationScope(HDC__* hdc, SizeF offset) : base(hdc)
        {
            var transform = *OriginalTransform();
            transform.eDx += offset.Width * transform.eM11 + offset.Height * transform.eM21;
            transform.eDy += offset.Width * transform.eM12 + offset.Height * transform.eM22;
            SetTransform(&transform);
        }
    }
}
