using System;
using System.Drawing;

namespace Zaldaren.Drawing;

/// <summary>
/// Hands out off-screen buffers (<see cref="BufferedGraphics"/>) for flicker-free painting. Each
/// allocation gets a buffer of its own, so the context keeps nothing between them.
/// </summary>
public sealed class BufferedGraphicsContext : IDisposable
{
    /// <summary>A buffer of the size of targetRectangle that renders into targetGraphics.</summary>
    public BufferedGraphics Allocate(Graphics targetGraphics, Rectangle targetRectangle)
    {
        return new BufferedGraphics(targetGraphics, IntPtr.Zero, targetRectangle);
    }

    /// <summary>A buffer of the size of targetRectangle that renders into the device context targetDC.</summary>
    public BufferedGraphics Allocate(IntPtr targetDC, Rectangle targetRectangle)
    {
        return new BufferedGraphics(null, targetDC, targetRectangle);
    }

    /// <summary>Nothing is kept between allocations, so there is nothing to let go.</summary>
    public void Invalidate()
    {
    }

    public void Dispose()
    {
        Invalidate();
    }
}
