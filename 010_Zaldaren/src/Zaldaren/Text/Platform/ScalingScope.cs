// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: scales the device
// context's drawing (in its current coordinates) until disposed.
namespace Zaldaren.Text.Platform
{
    internal unsafe class ScalingScope : TransformScopeBase
    {
        public ScalingScope(HDC__* hdc, float x, float y) : base(hdc)
        {
            var transform = *OriginalTransform();
            transform.eM11 *= x;
            transform.eM12 *= x;
            transform.eM21 *= y;
            transform.eM22 *= y;
            SetTransform(&transform);
        }
    }
}
