/*
 * Produces the image that is drawn for a picture. The requested size is first capped against a
 * 2047 by 2047 rectangle. Then either the source is redrawn into a new ARGB bitmap for cropping,
 * colour keying, blending and corrections, or it is only shrunk when too large. A last stage bakes
 * any rotation or flip into the result.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Zaldaren;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using System;
using ImageBlends = Zaldaren.Drawing.Imaging.Blends;

namespace Zaldaren.Design;

internal static class ImageFormatter
{
    /// <summary>
    /// Returns either the input image or a newly created one, and the input is never disposed here.
    /// flipType is reset to RotateNoneFlipNone once the rotation is in the returned image. If it is
    /// still set on return, the caller must apply it.
    /// </summary>
    internal static Image GetFormattedImage(Image image, IPictureFormat pictureFormat, DrawingTheme drawingTheme, Color transparentColor, RectangleF cropRectangle, Size imageSize, bool formatImage, ref RotateFlipType flipType)
    {
        var formattedImage = default(Image);

        var maxSize = new Rectangle(0, 0, 2047, 2047);
        var canSize = new Rectangle(0, 0, imageSize.Width, imageSize.Height);
        // From here on imageSize means the result of ShrinkImageToFit against the fixed rectangle,
        // not the caller's value.
        var preResizeToMax = maxSize.ShrinkImageToFit(canSize, image);

        imageSize = preResizeToMax.Size;

        if (formatImage)
        {
            var gu = GraphicsUnit.Pixel;
            var bounds = image.GetBounds(ref gu);
            var sz = imageSize;
            // A crop rectangle is relative to the image's own bounds, so it is shifted by their
            // origin and rounded to whole pixels. An empty or NaN crop keeps the full bounds as
            // the source.
            if (!cropRectangle.IsEmpty && !cropRectangle.IsNan())
            {
                cropRectangle.Offset(bounds.Location);
                bounds = Rectangle.Round(cropRectangle);
            }
            var dest = new Rectangle(0, 0, sz.Width, sz.Height);
            // Drawing into a fresh 32bpp ARGB bitmap gives the pixel steps below a known layout
            // with an alpha channel, whatever the source format was.
            formattedImage = new Bitmap(dest.Width, dest.Height, PixelFormat.Format32bppArgb);
            using (var graphics = Graphics.FromImage(formattedImage))
                graphics.DrawImage(image, dest, bounds, GraphicsUnit.Pixel);

            var r = new Rectangle(0, 0, formattedImage.Width, formattedImage.Height);
            var bitmap = formattedImage as Bitmap;
            var data = bitmap.LockBits(r,ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            try
            {
                using (var sourceBitmap = BitmapPrimitive.FromBits(data.Scan0, r))
                {

                    if (!transparentColor.IsEmpty)
                    {
                        // The key matches colours within 10 of the transparent colour on every
                        // channel, alpha included, clamped to 0..255. For example,
                        // A=255,R=200,G=5,B=0 gives lower (245,190,0,0) and upper (255,210,15,10).
                        var lower = Color.FromArgb(Math.Max(0, transparentColor.A - 10), Math.Max(0, transparentColor.R - 10), Math.Max(0, transparentColor.G - 10), Math.Max(0, transparentColor.B - 10));
                        var upper = Color.FromArgb(Math.Min(255, transparentColor.A + 10), Math.Min(255, transparentColor.R + 10), Math.Min(255, transparentColor.G + 10), Math.Min(255, transparentColor.B + 10));
                        sourceBitmap.CompColorKey(lower, upper);
                    }
                    // Create can yield null, and then only the corrections run.
                    var blendMode = pictureFormat.BlendMode.Create();
                    blendMode?.Apply(sourceBitmap, pictureFormat.BlendColor.ToColor(drawingTheme));
                    PictureFill.ApplyCorrections(PaintState.Default, drawingTheme, sourceBitmap, pictureFormat);
                }
            }
            finally
            {
                // Unlocking in finally leaves the bitmap usable even when a pixel step throws.
                bitmap.UnlockBits(data);
            }
            image = formattedImage;
        }
        else if (flipType == RotateFlipType.RotateNoneFlipNone)//Need to resize even when formatImage is false..
        {
            var gu = GraphicsUnit.Pixel;
            var bounds = image.GetBounds(ref gu);
            var shrinkImageToFit = preResizeToMax.Size;
            // Only images larger than the capped size on either side are redrawn; smaller ones are
            // never enlarged.
            if ((int)bounds.Width > shrinkImageToFit.Width || (int)bounds.Height > shrinkImageToFit.Height)
            {
                var shrunk = Rectangle.Round(new RectangleF(0, 0, shrinkImageToFit.Width, shrinkImageToFit.Height).ShrinkImageToFit(bounds, image));

                // A metafile is redrawn into a new metafile on a temporary device context, so the
                // result stays vector.
                if (image is Metafile metaFile)
                {
                    using (var deviceContext = new DeviceContext())
                    {
                        formattedImage = new Metafile(deviceContext.Hdc, shrunk, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                        using (var graphics = Graphics.FromImage(formattedImage))
                            graphics.DrawImage(metaFile, shrunk, bounds, GraphicsUnit.Pixel);
                    }
                }
                else
                {
                    formattedImage = new Bitmap(shrunk.Width, shrunk.Height, PixelFormat.Format32bppArgb);
                    using (var graphics = Graphics.FromImage(formattedImage))
                        graphics.DrawImage(image, new RectangleF(0, 0, shrunk.Width, shrunk.Height), bounds, GraphicsUnit.Pixel);
                }

                image = formattedImage ?? image;
            }
        }

        if (flipType != RotateFlipType.RotateNoneFlipNone)
        {
            if (image is Metafile metaFile)
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                var gu = GraphicsUnit.Pixel;
                var bounds = image.GetBounds(ref gu);
                var sz = imageSize;

                // ReSharper disable once InvertIf
                if ((int)bounds.Width > sz.Width || (int)bounds.Height > sz.Height)
                {
                    // Only an oversized metafile is redrawn here, with the destination rectangle
                    // rotated or flipped. A metafile that already fits keeps flipType unchanged
                    // for the caller.
                    using (var deviceContext = new DeviceContext())
                    {
                        formattedImage = new Metafile(deviceContext.Hdc, EmfType.EmfPlusDual);
                        using (var graphics = Graphics.FromImage(formattedImage))
                        {
                            var shrunk = Rectangle.Round(new RectangleF(0, 0, sz.Width, sz.Height).ShrinkImageToFit(bounds, metaFile));
                            shrunk = shrunk.RotateFlipRectangle(flipType);

                            graphics.DrawImage(metaFile, shrunk, bounds, GraphicsUnit.Pixel);
                        }

                        flipType = RotateFlipType.RotateNoneFlipNone;
                    }
                }
            }
            else
            {
                // RotateFlip changes its image in place. When nothing has been copied yet, the
                // input is first drawn into a new bitmap at imageSize so the caller's image is
                // left as it was.
                if (formattedImage == null)
                {
                    var gu = GraphicsUnit.Pixel;
                    var bounds = image.GetBounds(ref gu);
                    var sz = imageSize;
                    var dest = new Rectangle(0, 0, sz.Width, sz.Height);
                    formattedImage = new Bitmap(dest.Width, dest.Height, PixelFormat.Format32bppArgb);

                    using (var graphics = Graphics.FromImage(formattedImage))
                        graphics.DrawImage(image, dest, bounds, GraphicsUnit.Pixel);
                }

                formattedImage.RotateFlip(flipType);
                flipType = RotateFlipType.RotateNoneFlipNone;
            }

            if (formattedImage != null)
                image = formattedImage;
        }

        return image;
    }
}
