/*
 * Decides how a bitmap should be stored: whether it has alpha, whether it counts as lossy, which
 * ImageEncoding fits, and whether it should be shrunk relative to its display size. The
 * constructor runs these steps in a fixed order. Encoding depends on alpha and lossiness, and
 * resizing depends on lossiness. GetCompressedImage then produces a new bitmap, scaled to
 * PreferredSize only when RequiresResize is set.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Zaldaren.Drawing.Imaging;

[DebuggerDisplay("Encoding [{Encoding}]; RequiresResize [{RequiresResize}]; IsLossy [{IsLossy}]; HasAlpha [{HasAlpha}];")]
public sealed class ImageCompressionSettings {
    private const int resizeratio = 3; //<-- a lossy image whose area is more than this many times the display area gets resized.

    internal ImageCompressionSettings(Bitmap image, SizeF displaySize) {
        DisplaySize = displaySize;
        CalculateAlpha(image);
        CalculateLossy(image);
        CalculateEncoding();
        CalculateResize(image);
    }

    public SizeF DisplaySize { get; private set; }
    public ImageEncoding Encoding { get; private set; }
    public bool HasAlpha { get; set; }
    public bool IsLossy { get; set; }
    public bool RequiresResize { get; set; }
    public SizeF PreferredSize { get; private set; }

    public Bitmap GetCompressedImage(Bitmap image, InterpolationMode mode = InterpolationMode.HighQualityBicubic) {
        // Unresized images are cloned, so the caller always owns a separate bitmap.
        if (!RequiresResize)
            return (Bitmap)image.Clone();

        // PreferredSize is truncated to whole pixels, and the full source is scaled into the new
        // bitmap.
        var result = new Bitmap((int)PreferredSize.Width, (int)PreferredSize.Height);
        using var gfx = Graphics.FromImage(result);
        gfx.InterpolationMode = mode;
        gfx.DrawImage(image, new Rectangle(0, 0, result.Width, result.Height), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
        return result;
    }

    [SuppressMessage("Naming", "CA1720:Identifier contains type name", Justification = "This is WinForms code and is kept for maintainability")]
    private void CalculateEncoding() {
        if (IsLossy)
            Encoding = HasAlpha ? ImageEncoding.DefineBitsJPEG3 : ImageEncoding.DefineBitsJPEG2;
        else
            Encoding = HasAlpha ? ImageEncoding.DefineBitsLossless2 : ImageEncoding.DefineBitsLossless;
    }

    private void CalculateAlpha(Image image) => HasAlpha = image.IsImageTransparent();

    private void CalculateLossy(Image image) {
        bool lossy;
        var img = image;
        if (img.RawFormat.Equals(ImageFormat.Jpeg))
            lossy = true;
        else {
            lossy = false;
            var converter = TypeDescriptor.GetConverter(img);
            // Non-JPEG images are encoded through their TypeDescriptor converter to measure the
            // encoded size in KB.
            var size = ((byte[])converter.ConvertTo(img, typeof(byte[]))).Length / 1024f; //<-- size of encoded image in KB

            // Under 1 KB counts as lossy; otherwise fewer than 4000 pixels per KB does, e.g.
            // 200x200 at 20 KB gives 2000, which is lossy.
            if (size < 1.0f)
                lossy = true;
            else if (size > 0)
                lossy = img.Width * img.Height / (size) < 4000.0f;
        }

        IsLossy = lossy;
    }

    private void CalculateResize(Image image) {
        RequiresResize = false;
        PreferredSize = DisplaySize;

        if (IsLossy) {
            var dispSize = DisplaySize.Width * DisplaySize.Height;
            // E.g. a display of 100x50 (area 5000) with a 400x300 image (120000 > 15000) gives a
            // preferred 300x150. If tripling either side would exceed the image, the image size is
            // kept.
            if (image.Width * image.Height > resizeratio * dispSize) {
                RequiresResize = true;
                var resizeValue = resizeratio;
                var size = new SizeF(DisplaySize.Width * resizeValue, DisplaySize.Height * resizeValue);
                if (size.Width > image.Width || size.Height > image.Height)
                    size = image.Size;

                PreferredSize = size;
            }
        }
    }
}
