// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: a transform scope keeps
// a copy of the device context's world transform, which it puts back when disposed.
namespace Zaldaren.Text.Platform
{
    internal unsafe partial class TransformScopeBase
    {
        protected TransformScopeBase(global::HDC__* hdc)
        {
            this.hdc = hdc;
            var transform = (global::tagXFORM*)global::Module1.@new((uint)sizeof(global::tagXFORM));
            global::Module1.GetWorldTransform(hdc, transform);
            original = new global::TransformPointer(transform);
        }
    }
}
