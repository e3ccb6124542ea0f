/*
 * Builds ImageCompressionSettings for a bitmap, rejecting null and defaulting the display size to
 * the bitmap's own pixel size.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Zaldaren.Drawing.Imaging;

public static class ImageCompression {
    public static ImageCompressionSettings GetCompressionSettings(Bitmap image, SizeF displaySize) {
        if (image is null)
            throw new ArgumentNullException(nameof(image));

        return new(image, displaySize);
    }

    public static ImageCompressionSettings GetCompressionSettings(Bitmap image) => GetCompressionSettings(image, image.Size);
}
