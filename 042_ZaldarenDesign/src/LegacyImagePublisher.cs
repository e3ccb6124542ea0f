/*
 * Publishes one image to a folder for legacy player output and returns the path of the main
 * written file. A key is built from the caller's unique key plus the settings that change the
 * pixels, such as flips, transparency, quality, colour adjustments, crop and maximum size. A cache
 * hit whose files exist or can be restored returns early. Otherwise the image is formatted, and an
 * extra bitmap at the mobile target size is drawn for HTML5 or iOS output. The main file is then
 * saved, and a new backing store item recording the written files is added to the cache.
 */
using System.Drawing;
using Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Caching;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using System.Drawing.Imaging;
using System.Text;
using System;
using System.IO;

namespace Zaldaren.Design
{
    internal static class LegacyImagePublisher
    {
        internal static string SaveImageToFolder(IPlayerCache cache, long assetSize, Image image, string uniqueKey, IPictureFormat pictureFormat,
            DrawingTheme drawingTheme, string folder, Size maxSize, RectangleF bounds, long jpegQuality, Color transparentColor, bool cropped, RectangleF cropRectangle,
            out Size imageSize, ref eImageDataType dataType,
            bool ios, bool html5, bool zoom, SizeF targetSize,
            ref string html5Path, ref string iosPath, ref Point mobileOffset, SizeF? mobileSize = null)
        {
            // A negative bounds width or height means the image is mirrored on that axis; the flip
            // choice below reads these signs.
            float width = bounds.Width;
            float height = bounds.Height;

            // Negative target sizes are treated as their magnitude.
            targetSize.Width = Math.Abs(targetSize.Width);
            targetSize.Height = Math.Abs(targetSize.Height);

            // An explicit mobile size overrides the target size for the mobile bitmap, and each
            // side is then raised to at least 1 pixel.
            var actualTargetSize = mobileSize ?? targetSize;

            actualTargetSize = new SizeF(Math.Max(1, actualTargetSize.Width), Math.Max(1, actualTargetSize.Height));

            if (!maxSize.IsEmpty && !cropped)
            {
                // Shrinks the target to fit within maxSize. This runs after actualTargetSize was
                // taken, so only the zoom size below sees the shrunk value.
                var imageBounds = DrawingHelper.ShrinkImageToFit(new RectangleF(0, 0, maxSize.Width, maxSize.Height), new RectangleF(0, 0, targetSize.Width, targetSize.Height), image);
                targetSize = imageBounds.Size;
            }

            var imageInfo = new ImageInfo();
            // Only GIFs are inspected for animation; other formats keep a freshly constructed
            // ImageInfo.
            if ((image.RawFormat).Equals(ImageFormat.Gif))
                imageInfo = Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.ImageConverter.GetImageInfo(image);

            // Set for metafiles, and below for each pixel-changing option or a large asset; the
            // formatter receives it.
            var needsUniqueImage = image is System.Drawing.Imaging.Metafile;
            var flipXY = System.Drawing.RotateFlipType.RotateNoneFlipNone;
            // Example: width -10 and height 20 gives FlipX, while both negative gives FlipXY.
            if (width < 0)
                flipXY = System.Drawing.RotateFlipType.RotateNoneFlipX;
            if (height < 0)
                flipXY = flipXY == System.Drawing.RotateFlipType.RotateNoneFlipX ? System.Drawing.RotateFlipType.RotateNoneFlipXY : System.Drawing.RotateFlipType.RotateNoneFlipY;

            // Example: key "logo" with an X flip, jpegQuality 80 and maxSize 300 by 200 gives
            // "logo_X_80_DX300_DY200" before the extension suffix.
            var imageKey = new StringBuilder();
            imageKey.Append(uniqueKey);
            if (flipXY == System.Drawing.RotateFlipType.RotateNoneFlipX)
                imageKey.Append("_X");
            else if (flipXY == System.Drawing.RotateFlipType.RotateNoneFlipY)
                imageKey.Append("_Y");
            else if (flipXY == System.Drawing.RotateFlipType.RotateNoneFlipXY)
                imageKey.Append("_XY");
            // Only a colour with non-zero alpha counts as a transparent key; its HTML form, with
            // '#' turned into '_', joins the key.
            if (transparentColor.A > 0)
            {
                imageKey.Append(ColorTranslator.ToHtml(transparentColor).Replace("#", "_", StringComparison.Ordinal));
                needsUniqueImage = true;
            }
            // Quality 100 or more adds nothing, so full-quality output shares a key with output
            // that has no quality suffix.
            if (jpegQuality < 100)
            {
                imageKey.Append("_");
                imageKey.Append(jpegQuality);
            }
            // Brightness and contrast are compared through a floating-point helper, so values
            // equal to 0 leave the key unchanged.
            if (!FloatingPointHelper.Equal(pictureFormat.BrightnessLevel, 0))
            {
                imageKey.Append("_B");
                imageKey.Append(pictureFormat.BrightnessLevel);
                needsUniqueImage = true;
            }
            if (!FloatingPointHelper.Equal(pictureFormat.ContrastLevel, 0))
            {
                imageKey.Append("_C");
                imageKey.Append(pictureFormat.ContrastLevel);
                needsUniqueImage = true;
            }
            if (pictureFormat.Recolor != PictureRecolor.None)
            {
                imageKey.Append("_R");
                // The four named recolours each add one letter; any other mode appends the
                // theme-resolved variation colour without its '#'.
                switch (pictureFormat.Recolor)
                {
                    case PictureRecolor.Grayscale:
                        imageKey.Append("G");
                        break;
                    case PictureRecolor.Sepia:
                        imageKey.Append("S");
                        break;
                    case PictureRecolor.Washout:
                        imageKey.Append("W");
                        break;
                    case PictureRecolor.BlackAndWhite:
                        imageKey.Append("B");
                        break;
                    default:
                        imageKey.Append(ColorTranslator.ToHtml(pictureFormat.RecolorVariation.ToColor(drawingTheme)).Replace("#", "", StringComparison.Ordinal));
                        break;
                }
                needsUniqueImage = true;
            }
            if (pictureFormat.BlendMode != BlendMode.Normal)
            {
                imageKey.Append("_Q");
                imageKey.Append((int)pictureFormat.BlendMode);
                imageKey.Append(ColorTranslator.ToHtml(pictureFormat.BlendColor.ToColor(drawingTheme)).Replace("#", "", StringComparison.Ordinal));
                needsUniqueImage = true;
            }
            // A crop counts only when the crop flag is set and the rectangle is not empty; its
            // position and size are truncated to integers in the key.
            if (cropped && cropRectangle != System.Drawing.Rectangle.Empty)
            {
                imageKey.AppendFormat("_P_{0}_{1}_{2}_{3}", (int)cropRectangle.Left, (int)cropRectangle.Top, (int)cropRectangle.Width, (int)cropRectangle.Height);
                needsUniqueImage = true;
            }
            if (!maxSize.IsEmpty)
            {
                imageKey.Append("_DX");
                imageKey.Append(maxSize.Width);
                imageKey.Append("_DY");
                imageKey.Append(maxSize.Height);
            }
            // An asset size above 5242880 forces a unique image without changing the key.
            if (assetSize > 5242880)
            {
                needsUniqueImage = true;
            }
            // The JPEG asset type's description ends every name, and it is later compared with the
            // HTML5 file extension to choose JPEG saving.
            var backingStoreKey = Windows.Forms.Common.DescriptionOfEnum(AssetType.Jpeg);
            // The cache key and main file name are taken here, before the target size is added. As
            // a result, HTML5 and iOS outputs of different sizes share one main file, and only
            // zoom output puts the size into both.
            var imageKeyString = $"{imageKey}{backingStoreKey}";
            if (html5 || ios || zoom)
            {
                // Example: key "logo_80" with a 300.4 by 199.6 target becomes
                // "logo_80_CX300_CY200".
                imageKey.Append("_CX");
                imageKey.Append((int)Math.Round(actualTargetSize.Width));
                imageKey.Append("_CY");
                imageKey.Append((int)Math.Round(actualTargetSize.Height));
            }
            if (zoom)
                imageKeyString = $"{imageKey}{backingStoreKey}";
            var html = Path.Combine(folder, imageKeyString);
            var imageNameString = $"{imageKey}{backingStoreKey}";
            // The iOS name is fixed before the animation check, so only the HTML5 name switches to
            // a .gif extension.
            var iosImageName = imageNameString;
            if (imageInfo.IsAnimated)
            {
                dataType = eImageDataType.swf;
                imageNameString = Path.ChangeExtension(imageNameString, ".gif");
            }
            // Both ref paths are combined with their file names, and the caller receives the full
            // paths.
            iosPath = Path.Combine(iosPath, iosImageName);
            html5Path = Path.Combine(html5Path, imageNameString);
            // Zoom output starts from the requested target size; other output starts from the size
            // reported for the image.
            imageSize = zoom ? targetSize.ToSize() : Image2Swf.GetSwfSize(image);
            if (!maxSize.IsEmpty && !cropped)
            {
                // need to resize to the physically fit in the size
                imageSize = DrawingHelper.ShrinkImageToFit(new System.Drawing.Rectangle(0, 0, maxSize.Width, maxSize.Height), new System.Drawing.Rectangle(0, 0, imageSize.Width, imageSize.Height), image).Size;
            }
            if (cropped)
            {
                // The crop scales the size by the cropped fraction of the image. Example: width
                // 400 with a crop width of 100 on a 200-pixel image gives 200. Max(1, ...) keeps
                // both the divisor and the result at least 1.
                imageSize.Width = (int)Math.Max(1, Math.Round(imageSize.Width * (cropRectangle.Width / Math.Max(1, image.Width))));
                imageSize.Height = (int)Math.Max(1, Math.Round(imageSize.Height * (cropRectangle.Height / Math.Max(1, image.Height))));
            }

            // Creates the folder of the HTML5 path, even when only iOS output is requested.
            if (html5 || ios)
            {
                var directory = Path.GetDirectoryName(html5Path);
                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);
            }
            // Caps the final size at 2047 by 2047, then raises any zero side to 1.
            var imageBounds2 = DrawingHelper.ShrinkImageToFit(new System.Drawing.Rectangle(0, 0, 2047, 2047), new System.Drawing.Rectangle(0, 0, imageSize.Width, imageSize.Height), image);
            imageSize = imageBounds2.Size;

            if (imageSize.Width == 0)
                imageSize.Width = 1;
            if (imageSize.Height == 0)
                imageSize.Height = 1;

            // A cache hit returns early only when each file the requested outputs need exists or
            // can be written from the cached item. Any miss falls through and regenerates
            // everything.
            if (cache != null)
            {
                var item = cache.Get<PublishBackingStoreItem>(imageKeyString);
                if (item != null)
                {
                    if (html5)
                    {
                        var html5Item = item[imageNameString];
                        if (html5Item != null && (File.Exists(html5Path) || html5Item.SaveToFile(html5Path)))
                        {
                            // The cached bounds replace the computed size unless they are empty.
                            if (!item.Bounds.Size.IsEmpty)
                                imageSize = item.Bounds.Size.ToSize();
                            // A separate iOS file is needed only when its name differs,
                            // case-insensitively, from the HTML5 name, which the animated .gif
                            // rename can cause.
                            if (ios && string.Compare(iosImageName, imageNameString, StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                var iosItem = item[iosImageName];
                                if (iosItem != null && (File.Exists(iosPath) || iosItem.SaveToFile(iosPath)))
                                {
                                    // The mobile offset is set only from a cached iOS item; fresh
                                    // output leaves it as passed in.
                                    mobileOffset = Point.Round(iosItem.Bounds.Location);
                                    return html;
                                }
                            }
                            else
                            {
                                return html;
                            }
                        }
                    }
                    else if (ios)
                    {
                        var iosItem = item[iosImageName];
                        if (iosItem != null && (File.Exists(iosPath) || iosItem.SaveToFile(iosPath)))
                        {
                            mobileOffset = Point.Round(iosItem.Bounds.Location);
                            return html;
                        }
                    }
                    else
                    {
                        // With neither HTML5 nor iOS requested, a cache hit needs no file check at
                        // all.
                        return html;
                    }
                }
            }
            else
            {
                // Without a cache, the original image is written first if the file is missing; the
                // formatted copy below may overwrite it.
                if (!File.Exists(html))
                {
                    image.Save(html);
                }
            }

            // Keeps the flip as computed here, because the formatter may change flipXY through ref
            // and the metafile fallback below needs the unformatted value.
            var previousFlipXY = flipXY;
            var formattedImage = image;
            // Animated images go out unformatted.
            if (!imageInfo.IsAnimated)
                formattedImage = ImageFormatter.GetFormattedImage(image, pictureFormat, drawingTheme, transparentColor, cropRectangle, imageSize, needsUniqueImage, ref flipXY);

            try
            {
                var pixelUnit = GraphicsUnit.Pixel;
                var bounds2 = formattedImage.GetBounds(ref pixelUnit);

                // The mobile bitmap is drawn only for still images, at actualTargetSize truncated
                // to whole pixels.
                if ((html5 || ios) && !imageInfo.IsAnimated && (actualTargetSize.Width >= 1 && actualTargetSize.Height >= 1))
                {
                    using (var cropped2 = new Bitmap((int)actualTargetSize.Width, (int)actualTargetSize.Height))
                    {
                        var isMetafile = false;
                        var actualImage = formattedImage;
                        var actualFlipXY = flipXY;
                        // When formatting produced a metafile, the original image, its bounds and
                        // the pre-format flip are drawn instead.
                        if (actualImage is System.Drawing.Imaging.Metafile)
                        {
                            actualImage = image;
                            bounds2 = actualImage.GetBounds(ref pixelUnit);
                            actualFlipXY = previousFlipXY;
                            isMetafile = true;
                        }
                        var isDone = false;
                        // metafile
                        if (isMetafile)
                        {
                            try
                            {
                                // we need to convert the metafile to a bitmap 
                                var wmfMaxSize = new Size(2048, 2048);
                                var wmfSize = new System.Drawing.Size(actualImage.Width, actualImage.Height);
                                if (actualImage.Width > wmfMaxSize.Width || actualImage.Height > wmfMaxSize.Height)
                                {
                                    wmfSize = wmfSize.ScaleToFit(wmfMaxSize);
                                }
                                using var wmfBitmap = new Bitmap(wmfSize.Width, wmfSize.Height);
                                var actualRectangle = new System.Drawing.Rectangle(0, 0, wmfSize.Width, wmfSize.Height);
                                var originalRectangle = new System.Drawing.Rectangle(0, 0, cropped2.Width, cropped2.Height);
                                // The destination rectangle is passed through RotateFlipRectangle
                                // with the flip, so the mirroring happens during the draw.
                                originalRectangle = originalRectangle.RotateFlipRectangle(actualFlipXY);
                                using (Graphics g = Graphics.FromImage(wmfBitmap))
                                {
                                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                                    g.DrawImage(actualImage, actualRectangle, bounds2, GraphicsUnit.Pixel);
                                }
                                using (Graphics g = Graphics.FromImage(cropped2))
                                {
                                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                                    g.DrawImage(wmfBitmap, originalRectangle, actualRectangle, GraphicsUnit.Pixel);
                                }
                                isDone = true;
                            }
                            catch (Exception)
                            {
                                // something is wrong, skip this
                            }
                        }

                        // Any failure while rasterizing the metafile leaves isDone false, and the
                        // code falls back to drawing the image directly.
                        if (!isDone)
                        {
                            var originalRectangle = new System.Drawing.Rectangle(0, 0, cropped2.Width, cropped2.Height);
                            originalRectangle = originalRectangle.RotateFlipRectangle(actualFlipXY);
                            using (Graphics g = Graphics.FromImage(cropped2))
                            {
                                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                                g.DrawImage(actualImage, originalRectangle, bounds2, GraphicsUnit.Pixel);
                            }
                        }

                        // An existing HTML5 file is kept. JPEG output uses jpegQuality, and other
                        // extensions are saved with the path only.
                        if (!File.Exists(html5Path))
                        {
                            if (Path.GetExtension(html5Path) == Windows.Forms.Common.DescriptionOfEnum(AssetType.Jpeg))
                            {
                                cropped2.SaveAsJpg(html5Path, jpegQuality);
                            }
                            else
                            {
                                cropped2.Save(html5Path);
                            }
                        }
                    }
                }

                // The formatted image is usually a Bitmap, but may be the metafile itself, so
                // the size is read from the image.
                var bitmap = formattedImage as Bitmap;
                // The final size is taken from the formatted image and overrides the computed
                // size.
                imageSize = formattedImage.Size;
                // A formatted copy is always written over the main file, JPEG-encoded when it is a
                // bitmap; the unchanged original is written only if no file exists.
                if (formattedImage != image)
                {
                    if (bitmap != null)
                        bitmap.SaveAsJpg(html, jpegQuality);
                    else
                        formattedImage.Save(html);
                }
                else if (!File.Exists(html))
                {
                    formattedImage.Save(html);
                }
                // The new cache item records the main file and its size, plus sub-items for HTML5
                // and iOS files that exist on disk, keyed by the names the lookup above uses.
                var item = new PublishBackingStoreItem(html)
                {
                    Bounds = new RectangleF(PointF.Empty, imageSize)
                };
                if (html5 && File.Exists(html5Path))
                {
                    item[imageNameString] = new PublishBackingStoreItem(html5Path);
                    if (ios && string.Compare(imageNameString, iosImageName, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        if (File.Exists(iosPath))
                        {
                            item[iosImageName] = new PublishBackingStoreItem(iosPath);
                        }
                    }
                }
                else if (ios && File.Exists(iosPath))
                {
                    item[iosImageName] = new PublishBackingStoreItem(iosPath);
                }
                // Without a cache, the item is built but not stored.
                cache?.Add(imageKeyString, item, CacheItemPriority.Normal);
                return html;
            }
            finally
            {
                // dispose of the formatted copy; the original image belongs to the caller
                if (formattedImage != null && formattedImage != image)
                {
                    formattedImage.Dispose();
                    formattedImage = null;
                }
            }
        }
    }
}
