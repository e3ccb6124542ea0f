using System;
using System.Drawing;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// A device context of the screen, held while the object lives: the reference that metafiles
/// take their resolution from.
/// </summary>
public sealed class DeviceContext : IDisposable {
    private Graphics? graphics;
    private Bitmap? bitmap;

    public DeviceContext() {
        try {
            graphics = Graphics.FromHwnd(IntPtr.Zero);
        }
        catch (Exception) {
            // Without a screen, a one-pixel bitmap gives the reference context instead.
            bitmap = new Bitmap(1, 1);
            graphics = Graphics.FromImage(bitmap);
        }
        Hdc = graphics.GetHdc();
    }

    public IntPtr Hdc { get; private set; }

    public void Dispose() {
        if (graphics is not null) {
            graphics.ReleaseHdc(Hdc);
            graphics.Dispose();
            graphics = null;
            Hdc = IntPtr.Zero;
        }
        bitmap?.Dispose();
        bitmap = null;
    }
}
