/*
 * Frees the currently held pointer through Module1.aqy and then Module1.delete before it stores a
 * replacement.
 */
using std;

internal class NativeOwnedPointer : NativeHandleBase
{
    public unsafe void resetPtr(std.dk* p)
    {
        std.dk* p1 = this.pointer;
        if (p1 != null)
        {
            Module1.aqy(p1);
            Module1.delete((void*)p1, 24);
        }
        this.pointer = p;
    }
}
