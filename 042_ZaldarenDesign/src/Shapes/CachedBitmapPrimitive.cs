/*
 * Wraps a BitmapPrimitive with a cached flag so callers can always dispose the wrapper. Dispose
 * frees the bitmap only when it is not cached and leaves cached ones alive.
 */
using System;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes;

public sealed class CachedBitmapPrimitive : IDisposable
{
    private readonly bool isCached;

    public CachedBitmapPrimitive(BitmapPrimitive bitmapPrimitive, bool isCached)
    {
        BitmapPrimitive = bitmapPrimitive;
        this.isCached = isCached;
    }

    public void Dispose()
    {
        if (!isCached)
        {
            BitmapPrimitive?.Dispose();
        }
    }

    public BitmapPrimitive BitmapPrimitive { get; }
}
