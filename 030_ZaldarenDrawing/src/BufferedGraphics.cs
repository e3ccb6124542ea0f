using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Zaldaren.Drawing;

/// <summary>
/// An off-screen buffer covering a target rectangle. <see cref="Graphics"/> draws in the target's
/// coordinates; <see cref="Render()"/> copies the buffer onto the target at that rectangle.
/// </summary>
public sealed class BufferedGraphics : IDisposable
{
    private readonly Graphics targetGraphics;
    private readonly IntPtr targetDC;
    private readonly Rectangle targetRectangle;
    private readonly Bitmap buffer;
    private IntPtr bits;

    internal BufferedGraphics(Graphics targetGraphics, IntPtr targetDC, Rectangle targetRectangle)
    {
        this.targetGraphics = targetGraphics;
        this.targetDC = targetDC;
        this.targetRectangle = targetRectangle;
        int width = Math.Max(1, targetRectangle.Width);
        int height = Math.Max(1, targetRectangle.Height);
        // The pixels live in memory of our own, so Bits can hand them to pixel-level drawing while
        // Graphics draws into the same buffer.
        bits = Marshal.AllocHGlobal(width * height * 4);
        Marshal.Copy(new byte[width * height * 4], 0, bits, width * height * 4);
        buffer = new Bitmap(width, height, width * 4, PixelFormat.Format32bppPArgb, bits);
        Graphics = Graphics.FromImage(buffer);
        Graphics.TranslateTransform(-targetRectangle.X, -targetRectangle.Y);
    }

    public Graphics Graphics { get; }

    /// <summary>Bits per pixel of the buffer; always 32 (premultiplied ARGB).</summary>
    public int ColorDepth => 32;

    /// <summary>The buffer's first pixel row: top-down rows of 32-bit pixels, width * 4 bytes each.</summary>
    public IntPtr Bits
    {
        get
        {
            Graphics.Flush(FlushIntention.Sync);
            return bits;
        }
    }

    /// <summary>Copies the buffer onto the target it was allocated for.</summary>
    public void Render()
    {
        if (targetGraphics != null)
        {
            Render(targetGraphics);
            return;
        }

        using Graphics target = Graphics.FromHdc(targetDC);
        Render(target);
    }

    /// <summary>Copies the buffer, pixel for pixel, onto target at the buffer's rectangle.</summary>
    public void Render(Graphics target)
    {
        CompositingMode mode = target.CompositingMode;
        target.CompositingMode = CompositingMode.SourceCopy;
        target.DrawImageUnscaled(buffer, targetRectangle.X, targetRectangle.Y);
        target.CompositingMode = mode;
    }

    public void Dispose()
    {
        Graphics.Dispose();
        buffer.Dispose();
        if (bits != IntPtr.Zero)
        {
            Marshal.FreeHGlobal(bits);
            bits = IntPtr.Zero;
        }
    }
}
