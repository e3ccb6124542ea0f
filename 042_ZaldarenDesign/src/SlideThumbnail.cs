/*
 * Holds a rendered slide bitmap together with its size, its pixel format and the size that was
 * requested. It records the slide's ThumbnailVersion at creation, so IsCurrent can tell whether
 * the slide has changed since. Binary serialization stores only the image and the preferred size,
 * so a deserialized thumbnail has no slide and a version of zero.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using Zaldaren.Model;

namespace Zaldaren.Design;

[Serializable]
public sealed class SlideThumbnail : ISerializable, IDisposable
{
    private readonly int version;

    public ISlide Slide { get; internal set; }
    public Bitmap Image { get; private set; }
    public Size Size { get; private set; }
    public PixelFormat PixelFormat { get; private set; }
    public Size PreferredSize { get; private set; }

    public int Width => Size.Width;
    public int Height => Size.Height;

    public bool IsCurrent => version == Slide.ThumbnailVersion;

    public SlideThumbnail(ISlide slide, Bitmap image, Size preferredSize)
    {
        Slide = slide;
        version = slide.ThumbnailVersion;
        Image = image;
        Size = (Size)Image.Size;
        PixelFormat = (PixelFormat)Image.PixelFormat;
        PreferredSize = preferredSize;
    }

    public void Dispose()
    {
        // Disposes and clears the bitmap; Size and PixelFormat keep their last values.
        Image?.Dispose();
        Image = null;
    }

    public SlideThumbnail(SerializationInfo info, StreamingContext context)
    {
        Image = (Bitmap)info.GetValue("image", typeof(Bitmap));
        PreferredSize = (Size)info.GetValue("preferredsize", typeof(Size));
        Size = (Size)Image.Size;
        PixelFormat = (PixelFormat)Image.PixelFormat;
    }

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("image", Image);
        info.AddValue("preferredsize", PreferredSize);
    }
}
