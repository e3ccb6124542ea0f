/*
 * Holds a background fill color and an optional image, and builds device-side resources for the
 * image when asked. Set records new values and drops any texture and screen built earlier, so
 * UpdateDevice must be called again to rebuild them for a device. Equals and GetHashCode compare
 * by color and by image identity.
 */
namespace Zaldaren.Replay.Platform
{
using System;
using ic = System.Runtime.InteropServices;

class Background : IDisposable
{
    public void Set(System.Drawing.Color color, System.Drawing.Image image)
    {
        // Stored as packed ARGB so that equality and hashing compare one integer.
        this.color = (uint)color.ToArgb();
        this.image = image;
        this.staticTexture.reset(null);
        this.screen.reset(null);
    }
    public void UpdateDevice(Device device)
    {
        // Both a device and an image are needed; a solid-color background or a missing device
        // leaves no texture and no screen.
        if (device != null && this.image != null)
        {
            var texture = device.CreateStaticTexture(this.image);
            this.staticTexture.reset(texture);
            var screen = new Screen(device);
            this.screen.reset(screen);
        }
        else
        {
            this.staticTexture.reset(null);
            this.screen.reset(null);
        }
    }

    [return: ic::MarshalAs(ic::UnmanagedType.U1)]
    public virtual bool Equals(Background other)
    {
        var result = other != null
                  && this.color == other.color
                  && object.ReferenceEquals(this.image, other.image);
        return result;
    }
    [return: ic::MarshalAs(ic::UnmanagedType.U1)]
    public override bool Equals(object obj) { return this.Equals(obj as Background); }
    public override int GetHashCode()
    {
        var result = (int)this.color;
        result = result * 397 ^ (this.image != null ? this.image.GetHashCode() : 0);
        return result;
    }

    protected virtual void Dispose([ic::MarshalAs(ic::UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            using (this.staticTexture)
            using (this.screen)
            {
            }
        }
    }
    public void Dispose() { this.Dispose(true); GC.SuppressFinalize(this); }

    uint color;
    System.Drawing.Image image;
    readonly msclr.TextureHandle staticTexture;
    readonly Interop.ScreenHandle screen;
}
}
