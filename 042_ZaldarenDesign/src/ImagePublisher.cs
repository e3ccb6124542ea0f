/*
 * Publishes slide images for an HTML5 or iOS player. PublishImageData loads an asset's image,
 * optionally stretches it, and works out the target and mobile sizes. It then calls
 * SaveImageToFolder, which passes iOS output to LegacyImagePublisher and otherwise writes a JPEG,
 * PNG or GIF into the HTML5 folder. The written file name carries the flip, crop, colour-key and
 * picture-format options, and that name is also the key into the player cache, so a cache hit
 * returns an earlier file without rendering again. The returned PublishedImageMetadata feeds
 * CreateImageAsset, which builds the player asset with URLs, file size and, for PNGs, a run-length
 * alpha mask from GetRLEMask.
 */
using Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Caching;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using Zaldaren.IO;
using Zaldaren.Player;
using Zaldaren.Windows.Forms;
using MagickImageFactory = ImageMagick.Factories.MagickImageFactory;
using Zaldaren.Drawing;
using Zaldaren.Utility;
using PictureRecolor = Zaldaren.Enums.PictureRecolor;
using BlendMode = Zaldaren.Enums.BlendMode;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace Zaldaren.Design;

internal static class ImagePublisher
{
    /// <summary>
    /// Option set read by PublishImageData; each property is read once per call and nothing here is
    /// validated.
    /// </summary>
    internal sealed class Parameters
    {
        /// <summary>
        /// When empty or equal to the source size no resize happens; otherwise the image is resized
        /// to exactly this size before any other sizing.
        /// </summary>
        internal Size StretchSize { get; set; }
        /// <summary>
        /// Only read on the HTML5 route, where GetPublishScaleFactor turns it into the upscale
        /// factor.
        /// </summary>
        internal float SlideHeight { get; set; }
        /// <summary>
        /// On the non-HTML5 route the mobile size is the image size clamped to VisibleWidth and
        /// VisibleHeight, then rounded.
        /// </summary>
        internal float VisibleWidth { get; set; }
        internal float VisibleHeight { get; set; }
        /// <summary>
        /// When false, the targetSize passed to PublishImageData is ignored and the (possibly
        /// stretched) image size is used instead.
        /// </summary>
        internal bool OptimizeAsset { get; set; }
        /// <summary>
        /// Cropping only happens when this is true and CropRectangle is non-empty and differs from
        /// the full image bounds.
        /// </summary>
        internal bool Cropped { get; set; }
        internal RectangleF CropRectangle { get; set; }
        /// <summary>
        /// Rounded and passed on as bounds; a negative width or height becomes a horizontal or
        /// vertical flip in AnalyzeImage.
        /// </summary>
        internal RectangleF Location { get; set; }
        /// <summary>
        /// A colour with nonzero alpha forces PNG output and adds its colour string to the file
        /// name.
        /// </summary>
        internal Color ColorKey { get; set; }
        /// <summary>
        /// Below 100 it is added to the file name of JPEG sources, and it is the quality used
        /// whenever a .jpeg file is written.
        /// </summary>
        internal int JpegQuality { get; set; }
        /// <summary>
        /// Must be non-null on the non-iOS route, because AnalyzeImage dereferences it with the
        /// null-forgiving operator.
        /// </summary>
        internal IPictureFormat? PictureFormat { get; set; }
        internal Zaldaren.Drawing.Theme.DrawingTheme DrawingTheme { get; set; }
        internal string? AltText { get; set; }
        internal bwLanguageTextReference? AltTextRef { get; set; }
        /// <summary>
        /// Called once with the stretched image and the optimized size; the result caps the
        /// published size, and an empty result means no cap in CalculateImageSizes.
        /// </summary>
        internal Func<Image,SizeF,Size> MaxImageSize { get; set; }
        /// <summary>
        /// Joined to the asset's unique key with an underscore; null, empty or whitespace means the
        /// key is used alone.
        /// </summary>
        internal string? FilenameSuffix { get; set; }
    }
    

    /// <summary>
    /// Adds an image entry to the shape, attaches the asset built by CreateImageAsset, copies both
    /// alt-text forms, and returns the published pixel size through imageSize.
    /// </summary>
    internal static bwImageData AddImageToVectorShape(this bwVectorShape vectorShape, IPlayerService playerService, PublishedImageMetadata publishedImageMetadata, out Size imageSize)
    {
        var imageData = vectorShape.AddImage(publishedImageMetadata);
        imageData.Asset = CreateImageAsset(playerService, vectorShape, publishedImageMetadata);
        imageData.AltText = publishedImageMetadata.AltText;
        imageData.AltTextRef = publishedImageMetadata.AltTextRef;
        imageSize = publishedImageMetadata.ImageSize;
        return imageData;
    }

    internal static bwAsset CreateImageAsset(IPlayerService playerService, bwVectorShape vectorShape, PublishedImageMetadata publishedImageMetadata)
    {
        var imageAsset = PublishedImageMetadata.CreateAsset(publishedImageMetadata);

        // The URL uses only the file name under the HTML5 folder name, so it matches the file that
        // PublishImageData registered with AddFile.
        if (playerService.Html5)
        {
            var originalPath = publishedImageMetadata.Html5Path;
            imageAsset.Html5Url =  $"{playerService.Html5FolderName}/{Path.GetFileName(originalPath)}";
            // GetRLEMask yields null for anything but an existing 32-bit ARGB PNG, so JPEG and GIF
            // assets get no mask.
            imageAsset.Mask = GetRLEMask(originalPath);
            imageAsset.MobileXOffset = vectorShape.XOffset;
            imageAsset.MobileYOffset = vectorShape.YOffset;
            // GetValueOrDefault turns a missing or unreadable file size into 0.
            imageAsset.FileSize = Zaldaren.IO.FileHelper.GetFileSizeSafe(originalPath).GetValueOrDefault();
        }

        // When both HTML5 and iOS are set this block runs second, so its offsets and FileSize
        // replace the HTML5 values.
        if (playerService.iOS)
        {
            var originalPath = publishedImageMetadata.iOSPath;
            imageAsset.MobileUrl = $"{playerService.Html5FolderName}/{Path.GetFileName(originalPath)}";
            imageAsset.MobileXOffset = vectorShape.XOffset;
            imageAsset.MobileYOffset = vectorShape.YOffset;
            imageAsset.FileSize = Zaldaren.IO.FileHelper.GetFileSizeSafe(originalPath).GetValueOrDefault();
        }

        return imageAsset;
    }

    /// <summary>
    /// Returns null when the asset is null or yields no image. Otherwise it stretches, sizes,
    /// writes the file through SaveImageToFolder, registers the HTML5 and iOS paths with the player
    /// service and returns their URLs and sizes.
    /// </summary>
    internal static PublishedImageMetadata? PublishImageData(IPlayerService playerService, Parameters parameters, IAsset asset, SizeF targetSize)
    {
        using var imageContainer = asset?.GetImage();

        var image = imageContainer?.Image;

        if (image == null)
        {
            return null;
        }

        var stretchSize = parameters.StretchSize;
        // The stretched copy is wrapped in its own container so the using below disposes it when
        // the method ends, while the source container is disposed by the first using.
        var stretchedImage = stretchSize.IsEmpty || stretchSize == image.Size ? null : image.Resize(stretchSize.Width, stretchSize.Height, InterpolationMode.HighQualityBicubic);
        using var newImageWrapper = stretchedImage == null ? null : new ImageContainer(stretchedImage);
        image = newImageWrapper?.Image ?? image;

        var optimizedSize = targetSize;
        if (!parameters.OptimizeAsset)
        {
            optimizedSize = image.Size;
        }

        // The cap is computed after stretching, so MaxImageSize sees the stretched image.
        var maxSize = parameters.MaxImageSize(image, optimizedSize);

        var cropRectangle = parameters.CropRectangle;

        SizeF mobileSize;

        if (playerService.Html5)
        {
            // Example: a 540-high slide gives 850/540 ≈ 1.57; a 720-high slide gives 1.18, which
            // is raised to the 1.5 floor.
            var publishScaleFactor = GetPublishScaleFactor(parameters.SlideHeight);

            // The smaller-area size is scaled: optimized 1000x800 against max 800x600 picks
            // 800x600, and a factor of 1.5 gives a 1200x900 box.
            var tempSize = optimizedSize.Area() > maxSize.Area() ? (SizeF)maxSize : optimizedSize;

            var html5RectangleSize = new Size((int)(tempSize.Width * publishScaleFactor), (int)(tempSize.Height * publishScaleFactor));

            // The crop size or image size is shrunk to fit that box; the result only reaches the
            // legacy iOS saver.
            mobileSize = (parameters.Cropped ? cropRectangle.Size : image.Size).ShrinkToFit(html5RectangleSize);
        }
        else
        {
            // Example: a 1200x900 image with a visible area of 960.4x540 gives a mobile size of
            // 960x540.
            mobileSize = new Size((int)Math.Round(Math.Min(image.Width, parameters.VisibleWidth)), (int)Math.Round(Math.Min(image.Height, parameters.VisibleHeight)));
        }

        var dataType = eImageDataType.normal;
        var mobileOffset = Point.Empty;

        // Both start as the HTML5 folder; the non-iOS saver replaces html5Path with the full path
        // of the file it writes.
        var iOSPath = playerService.Html5Folder;
        var html5Path = playerService.Html5Folder;

        var filenameSuffix = string.IsNullOrWhiteSpace(parameters.FilenameSuffix) ? $"{asset.UniqueKey}" : $"{asset.UniqueKey}_{parameters.FilenameSuffix}";

        // The folder, iOS, mobile offset and mobile size arguments only matter on the legacy iOS
        // route.
        var filename = SaveImageToFolder(playerService.Cache, asset.AssetType, asset.Size, image, 
            filenameSuffix, 
            parameters.PictureFormat, parameters.DrawingTheme,
            playerService.ContentFolder,
            maxSize,
            Rectangle.Round(parameters.Location),
            parameters.JpegQuality, 
            parameters.ColorKey, 
            parameters.Cropped, 
            cropRectangle, out var imageSize, ref dataType, playerService.iOS, playerService.Html5, false, 
            optimizedSize, ref html5Path, ref iOSPath, ref mobileOffset, mobileSize, asset);

        // Fallback basename used only for data types that are neither normal, animated GIF nor
        // swf.
        var standardBasename = "Papyrus.jpeg";
        var uri = filename;
        // For normal and animated GIF output the URL is the written file's name under the content
        // folder name, e.g. a file key_X.png gives contentFolderName/key_X.png.
        if (dataType == eImageDataType.normal || dataType == eImageDataType.animatedgif)
        {
            standardBasename = Path.GetFileName(filename);
            filename = Path.Combine(playerService.ContentFolder, standardBasename);
        }

        // SWF data keeps the full path returned by the saver as its URL.
        if (dataType == eImageDataType.swf)
        {
            uri = filename;
        }
        else
        {
            uri = $"{playerService.ContentFolderName}/{standardBasename}";
        }

        var html5Url = $"{playerService.Html5FolderName}/{Path.GetFileName(html5Path)}";

        // Files are only registered for the targets being published, so a plain HTML5 publish
        // never adds iOSPath.
        if (playerService.Html5)
        {
            playerService.AddFile(html5Path);
        }

        if (playerService.iOS)
        {
            playerService.AddFile(iOSPath);
        }

        var result = new PublishedImageMetadata
        {
            Url = uri,
            Html5Url = html5Url,
            Html5Path = html5Path,
            iOSPath = iOSPath,
            ImageSize = imageSize,
            DataType = dataType,
            AltText = parameters.AltText,
            AltTextRef = parameters.AltTextRef
        };
        return result;
    }

    /// <summary>
    /// The factor is 850 divided by the slide height, never below 1.5; a slide height of 0 gives
    /// positive infinity, which passes the floor.
    /// </summary>
    internal static float GetPublishScaleFactor(float slideHeight)
    {
        return Math.Max(850f / slideHeight, 1.5f);
    }

    /// <summary>
    /// Returns a run-length alpha mask for an existing .png (extension checked case-insensitively)
    /// whose decoded pixel format is 32-bit ARGB or premultiplied ARGB; every other case returns
    /// null.
    /// </summary>
    internal static string? GetRLEMask(string fileName, float? imageUpscaleFactor = null)
    {
        if (string.IsNullOrEmpty(fileName) || Path.GetExtension(fileName).ToLower() != ".png" || !File.Exists(fileName))
        {
            return null;
        }

        try
        {
            using var image = Image.FromFile(fileName);

            var sourceBitmap = image as Bitmap;

            if (sourceBitmap == null)
            {
                return null;
            }

            // The optional factor divides the dimensions, e.g. a factor of 2 turns 800x600 into
            // 400x300, and the smaller copy is scanned instead of the file's image.
            using var rleSource = imageUpscaleFactor == null ? null : image.Resize(
                (int)(image.Width / imageUpscaleFactor).Value,
                (int)(image.Height / imageUpscaleFactor).Value,
                InterpolationMode.HighQualityBicubic
            );

            var rleBitmap = imageUpscaleFactor == null ? sourceBitmap : rleSource;

            var pixelFormat = rleBitmap?.PixelFormat;

            // Only 32-bit ARGB layouts are scanned, because the scanner reads the fourth byte of
            // each 4-byte pixel as alpha; other formats fall through to null.
            if (pixelFormat == PixelFormat.Format32bppArgb || pixelFormat == PixelFormat.Format32bppPArgb)
            {
                return GetRLEMask(rleBitmap!);
            }
        }
        catch (Exception ex) when (ex.IsOutOfMemoryOrGdiPlusOutOfMemoryStatus())
        {
            // Only out-of-memory and GDI+ out-of-memory failures are caught; they are reported in
            // the background, with the detected file type when the file still exists, and null is
            // returned. Any other exception propagates.
            if (File.Exists(fileName))
            {
                var imageType = AssetTypeCalculator.CalculateFromFileSignature(fileName);
                ErrorReporter.SendSilentlyAsync(new ArgumentException($"Unable to get RLE mask - image format in not in expected format\r\nImage Type: {imageType}", nameof(fileName), ex)).Forget();
            }
            else
            {
                ErrorReporter.SendSilentlyAsync(new ArgumentException("Unable to get RLE mask - image format in not in expected format. File has also been deleted since the OutOfMemoryException occurred.", nameof(fileName), ex)).Forget();
            }
        }

        return null;
    }

    /// <summary>
    /// Routes to LegacyImagePublisher when ios is set; otherwise the private overload writes the
    /// HTML5 file and returns its full path.
    /// </summary>
    internal static string SaveImageToFolder(IPlayerCache? cache, AssetType assetType, long assetSize, Image image, string uniqueKey, IPictureFormat? pictureFormat, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme, string folder, Size maxSize, RectangleF bounds, long jpegQuality, Color transparentColor, bool cropped, RectangleF cropRectangle, out Size imageSize, ref eImageDataType dataType, bool ios, bool html5, bool zoom, SizeF targetSize, ref string html5Path, ref string iosPath, ref Point mobileOffset, SizeF? mobileSize = null, IAsset? asset = null)
    {
        if (ios)
        {
            return LegacyImagePublisher.SaveImageToFolder(cache, assetSize, image, uniqueKey, pictureFormat, drawingTheme, folder, maxSize, bounds, jpegQuality, transparentColor, cropped, cropRectangle, out imageSize, ref dataType, ios, html5, zoom, targetSize, ref html5Path, ref iosPath, ref mobileOffset, mobileSize);
        }

        // This overload takes its output folder from the incoming html5Path, so folder, html5,
        // iosPath, mobileOffset and mobileSize are not used here.
        return SaveImageToFolder(cache, assetType, image, uniqueKey, pictureFormat, drawingTheme, bounds, jpegQuality, transparentColor, cropped, cropRectangle, out imageSize, ref dataType, zoom, targetSize, maxSize, ref html5Path, asset);
    }

    static string SaveImageToFolder(IPlayerCache? cache, AssetType originalAssetType, Image image, string uniqueKey, IPictureFormat? pictureFormat, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme, RectangleF bounds, long jpegQuality, Color transparentColor, bool cropped, RectangleF cropRectangle, out Size imageObjectSize, ref eImageDataType dataType, bool zoom, SizeF zoomTargetSize, Size maxSize, ref string html5Path, IAsset? asset = null)
    {
        // Example: a crop of 0,0,800,600 on an 800x600 image equals the full bounds and is treated
        // as no crop.
        var shouldCrop = cropped && cropRectangle != RectangleF.Empty && cropRectangle != RectangleF.FromLTRB(0, 0, image.Width, image.Height);

        // GIF metadata is read only for GIFs; other images get the default ImageInfo value.
        var info = image.IsGif() ? Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.ImageConverter.GetImageInfo(image) : default;

        var convertToPng = ShouldConvertToPng(image, transparentColor, originalAssetType, info);

        // The third element is true only when no option was recorded and the image is a still,
        // non-TIFF, non-BMP, unflipped, non-SWF raster; the fourth is true when any option was
        // added to the name.
        var imageAnalysis = AnalyzeImage(image, info, bounds, maxSize, jpegQuality, transparentColor, pictureFormat, drawingTheme, cropRectangle, shouldCrop, originalAssetType);

        // The name depends only on key, options and output type, so it doubles as the cache key
        // below.
        var html5Filename = GetHtml5Filename(uniqueKey, imageAnalysis, info, convertToPng);

        if (info.IsAnimated)
        {
            dataType = eImageDataType.animatedgif;
        }

        // html5Path arrives as a folder and leaves as the full file path, which the caller
        // receives through the ref parameter.
        html5Path = Path.Combine(html5Path, html5Filename);

        // The object size is capped by maxSize and scaled by the crop; the actual size is the
        // source pixel size scaled by the crop.
        var (actualImageSize, imageObjectSize2) = CalculateImageSizes(image, maxSize, zoomTargetSize, zoom, shouldCrop, cropRectangle);
        imageObjectSize = imageObjectSize2;

        var directoryName = Path.GetDirectoryName(html5Path);

        if (!Directory.Exists(directoryName))
        {
            Directory.CreateDirectory(directoryName);
        }

        // The object size is fitted into 2047x2047 and then held at no less than 1 pixel in each
        // dimension.
        var rect = DrawingHelper.ShrinkImageToFit(new Rectangle(0, 0, 2047, 2047), new Rectangle(0, 0, imageObjectSize.Width, imageObjectSize.Height), image);

        imageObjectSize = rect.Size;

        if (imageObjectSize.Width == 0)
        {
            imageObjectSize.Width = 1;
        }
        if (imageObjectSize.Height == 0)
        {
            imageObjectSize.Height = 1;
        }

        // A cache entry under the same name lets the method return without rendering.
        if (cache != null)
        {
            var item = cache.Get<PublishBackingStoreItem>(html5Filename);

            if (item != null)
            {
                // A hit counts when the file already exists or the cached item can write it back;
                // otherwise rendering continues below.
                if (File.Exists(html5Path) || item.SaveToFile(html5Path))
                {
                    // Empty cached bounds keep the size computed above.
                    if (!item.Bounds.Size.IsEmpty)
                    {
                        imageObjectSize = item.Bounds.Size.ToSize();
                    }

                    return html5Path;
                }
            }
        }

        // Runs when AnalyzeImage found nothing to change: the asset's own bytes are copied when an
        // asset is given, else the image is encoded by extension. An existing file is kept and
        // only the cache entry is added.
        if (imageAnalysis.useOriginalAsset)
        {
            if (!File.Exists(html5Path))
            {
                if (asset != null)
                {
                    asset.SaveAssetToFile(html5Path);
                }
                else
                {
                    SaveImage(image, html5Path, jpegQuality);
                }
            }

            PublishBackingStoreItem valueToCache = new PublishBackingStoreItem(html5Path)
            {
                Bounds = new RectangleF(PointF.Empty, imageObjectSize)
            };

            cache?.Add(html5Filename, valueToCache, CacheItemPriority.Normal);

            return html5Path;
        }

        // GetFormattedImage may change transformOptions by ref; the copy lets the metafile branch
        // go back to the flip from AnalyzeImage.
        var transformOptions = imageAnalysis.transformOptions;
        var originalTransformOptions = transformOptions;
        var imageToSave = image;

        // Animated GIFs are formatted frame by frame further down, so only still images are
        // formatted here.
        if (!info.IsAnimated)
        {
            imageToSave = ImageFormatter.GetFormattedImage(image, pictureFormat, drawingTheme, transparentColor, cropRectangle, actualImageSize, imageAnalysis.changedTheme, ref transformOptions);
        }

        try
        {
            var unit = GraphicsUnit.Pixel;
            var boundsRect = imageToSave.GetBounds(ref unit);
            if (!info.IsAnimated)
            {
                // The target bitmap has the actual (cropped) size, or for metafiles the
                // smaller-area of the actual and object sizes; zoom swaps in the zoom target as
                // object size.
                using var html5Image = GetHtml5Bitmap(image, actualImageSize, zoom ? zoomTargetSize.ToSize() : imageObjectSize);

                var imageUpdated = false;

                var originalImageToSave = imageToSave;

                var isMetafile = false;

                // A formatted result that is still a metafile is not drawn; the unformatted source
                // is drawn instead, with only the flip from AnalyzeImage.
                if (originalImageToSave is Metafile)
                {
                    originalImageToSave = image;
                    boundsRect = originalImageToSave.GetBounds(ref unit);

                    transformOptions = originalTransformOptions;
                    isMetafile = true;
                }

                // Metafiles are first rasterised at no more than 2048 on each side, then that
                // bitmap is drawn into the target with high-quality smoothing.
                if (isMetafile)
                {
                    try
                    {
                        var resizeAt = new Size(2048, 2048);

                        var newSize = new Size(originalImageToSave.Width, originalImageToSave.Height);

                        // Scale
                        if (originalImageToSave.Width > resizeAt.Width || originalImageToSave.Height > resizeAt.Height)
                        {
                            newSize = newSize.ScaleToFit(resizeAt);
                        }

                        using var scaledMetafile = new Bitmap(newSize.Width, newSize.Height);

                        var metafileScaledRect = new Rectangle(0, 0, newSize.Width, newSize.Height);
                        var desiredMetafileRect = new Rectangle(0, 0, html5Image.Width, html5Image.Height);
                        // The destination rectangle is adjusted for the flip before drawing.
                        desiredMetafileRect = desiredMetafileRect.RotateFlipRectangle(transformOptions);

                        using (var graphics = Graphics.FromImage(scaledMetafile))
                        {
                            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            graphics.SmoothingMode = SmoothingMode.AntiAlias;
                            graphics.PixelOffsetMode = PixelOffsetMode.Half;
                            graphics.DrawImage(originalImageToSave, metafileScaledRect, boundsRect, GraphicsUnit.Pixel);
                        }

                        using (var graphics = Graphics.FromImage(html5Image))
                        {
                            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            graphics.SmoothingMode = SmoothingMode.AntiAlias;
                            graphics.PixelOffsetMode = PixelOffsetMode.Half;
                            graphics.DrawImage(scaledMetafile, desiredMetafileRect, metafileScaledRect, GraphicsUnit.Pixel);
                        }

                        imageUpdated = true;
                    }
                    catch (Exception)
                    {
                    }
                }

                // If any step of metafile rasterising threw, imageUpdated is still false and the
                // source is drawn straight into the target here.
                if (!imageUpdated)
                {
                    var rect2 = new Rectangle(0, 0, html5Image.Width, html5Image.Height);
                    rect2 = rect2.RotateFlipRectangle(transformOptions);

                    using var graphics = Graphics.FromImage(html5Image);
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.PixelOffsetMode = PixelOffsetMode.Half;
                    graphics.DrawImage(originalImageToSave, rect2, boundsRect, GraphicsUnit.Pixel);
                }

                // A new file is written, cached and returned; when the file already exists control
                // falls through to the size and cache code below.
                if (!File.Exists(html5Path))
                {
                    SaveImage(html5Image, html5Path, jpegQuality);

                    cache?.Add(html5Filename, new PublishBackingStoreItem(html5Path)
                    {
                        Bounds = new RectangleF(PointF.Empty, imageObjectSize)
                    }, CacheItemPriority.Normal);

                    return html5Path;
                }
            }

            var imageToSaveBitmap = imageToSave as Bitmap;

            if (convertToPng)
            {
                if (info.IsAnimated)
                {
                    if (!File.Exists(html5Path))
                    {
                        // The first frame dimension is used, and the frame count comes from that
                        // dimension.
                        var dimension = new FrameDimension(imageToSaveBitmap!.FrameDimensionsList[0]);
                        var framesCount = imageToSaveBitmap.GetFrameCount(dimension);
                        var c = 0;

                        // Frames are redrawn when a picture-format option applies or a flip is
                        // needed; otherwise the GIF is saved as is and the frame loop adds nothing
                        // to the collection.
                        var requiresConvertToGif = imageAnalysis.changedTheme || transformOptions != RotateFlipType.RotateNoneFlipNone;

                        if (!requiresConvertToGif)
                        {
                            imageToSaveBitmap.SaveImageWithRetry(html5Path, ImageFormat.Gif);
                        }

                        using (var newImage = new ImageMagick.MagickImageCollection())
                        {
                            
                            var factory = new MagickImageFactory();

                            for (var i = 0; i < framesCount; i++)
                            {
                                // Ignore gifs with invalid frame index values...
                                try
                                {
                                    // A frame index the GIF rejects is skipped over, and the frame
                                    // that was active before is formatted again.
                                    imageToSaveBitmap.SelectActiveFrame(dimension, i);
                                }
                                catch (ExternalException)
                                {
                                    // ignore invalid value
                                }

                                var frameTransform = transformOptions;
                                var frameFormatWrapper = ImageFormatter.GetFormattedImage(imageToSaveBitmap, pictureFormat, drawingTheme, transparentColor, cropRectangle, actualImageSize, imageAnalysis.changedTheme, ref frameTransform);

                                var frameFormat = (Bitmap)frameFormatWrapper;

                                // Formatted frames that are new bitmaps are disposed after use;
                                // when GetFormattedImage returns the same bitmap nothing is
                                // disposed.
                                using (!ReferenceEquals(frameFormat, imageToSaveBitmap) ? frameFormat : null)
                                {
                                    // c walks 4 bytes per frame through an array of 32-bit values
                                    // read from the source image; the value is multiplied by 10
                                    // and divided back for AnimationDelay, so a stored 7 gives a
                                    // delay of 7.
                                    var duration = BitConverter.ToUInt32(image.GetPropertyItem(0x5100).Value, c) * 10;

                                    if (requiresConvertToGif)
                                    {
                                        // Each frame is copied into a new bitmap of the same size
                                        // and pixel format before the ImageMagick factory turns it
                                        // into a collection frame.
                                        using var tempImage = new Bitmap(frameFormat.Width, frameFormat.Height, frameFormat.PixelFormat);
                                        using (var graphics = Graphics.FromImage(tempImage))
                                        {
                                            graphics.DrawImage(frameFormat, new Rectangle(0, 0, frameFormat.Width, frameFormat.Height), 0, 0, frameFormat.Width, frameFormat.Height, GraphicsUnit.Pixel);
                                        }

                                        newImage.Add(factory.Create(tempImage));

                                        newImage[^1].AnimationDelay = duration / 10;
                                    }

                                    c += 4;
                                }
                            }

                            if (requiresConvertToGif)
                            {
                                // Loop count and optimisation are only set for more than one
                                // frame; a single frame is written plain.
                                if (newImage.Count > 1)
                                {
                                    var repeatCount = 1;
                                    if (info.LoopCount != 1)
                                    {
                                        // A loop count of 1 stays 1, a positive count gains one (3
                                        // becomes 4), and zero or negative becomes 0.
                                        repeatCount = info.LoopCount > 0 ? info.LoopCount + 1 : 0;
                                    }

                                    newImage[0].AnimationIterations = (uint)repeatCount;
                                    newImage.Optimize();
                                }

                                newImage.Write(html5Path);
                            }
                        }

                    }
                }
                else
                {
                    // Non-animated PNG output records the formatted bitmap's size; a metafile at
                    // this point throws.
                    if (imageToSave is Metafile)
                    {
                        throw new NotImplementedException("SwfScout is not supported on .NET6");
                    }
                    else
                    {
                        imageObjectSize = imageToSaveBitmap!.Size;
                    }
                }
            }
            else
            {
                imageObjectSize = imageToSaveBitmap!.Size;
            }

            // Every path that reaches here records the final object size in the cache under the
            // file name.
            var item = new PublishBackingStoreItem(html5Path)
            {
                Bounds = new RectangleF(PointF.Empty, imageObjectSize)
            };

            cache?.Add(html5Filename, item, CacheItemPriority.Normal);

            return html5Path;
        }
        finally
        {
            // The formatted image is owned here and disposed unless it is the caller's source
            // image.
            if (!ReferenceEquals(imageToSave, image))
            {
                imageToSave?.Dispose();
            }
        }
    }

    /// <summary>
    /// Returns the source pixel size and the object size, both scaled by the crop ratio when
    /// cropping.
    /// </summary>
    private static (Size actualImageSize, Size imageObjectSize) CalculateImageSizes(Image image, Size maxSize, SizeF zoomTargetSize, bool zoom, bool shouldCrop, RectangleF cropRectangle)
    {
        // This starting value only seeds the object size; the returned actual size is the image's
        // own pixel size.
        var actualImageSize = zoom ? zoomTargetSize.ToSize() : Image2Swf.GetSwfSize(image);
        var imageObjectSize = actualImageSize;

        if (!maxSize.IsEmpty)
        {
            // With a crop on a raster image the max-size cap is skipped, and the crop scaling
            // below sets the size instead.
            if (!shouldCrop || image is Metafile)
            {
                var imageObjectSizeRect = DrawingHelper.ShrinkImageToFit(new Rectangle(0, 0, maxSize.Width, maxSize.Height), new Rectangle(0, 0, imageObjectSize.Width, imageObjectSize.Height), image);

                imageObjectSize = imageObjectSizeRect.Size;
            }
        }

        var actualImageSize2 = image.Size;

        if (shouldCrop)
        {
            // Example: object 1000x500 with a 400x250 crop of an 800x500 image gives 500x250.
            imageObjectSize = ScaleToCropRectangle(imageObjectSize, cropRectangle.Size, image.Size);
            actualImageSize2 = ScaleToCropRectangle(actualImageSize2, cropRectangle.Size, image.Size);
        }

        return (actualImageSize2, imageObjectSize);
    }

    /// <summary>
    /// Raster sources always get a bitmap of the actual size; metafiles get whichever of the actual
    /// and object sizes has the smaller area.
    /// </summary>
    private static Bitmap GetHtml5Bitmap(Image originalImage, Size actualImageSize, Size imageObjectSize)
    {
        if (originalImage is Metafile)
        {
            var actualImageArea = actualImageSize.Area();
            var imageObjectArea = imageObjectSize.Area();

            var metafileSize = actualImageArea > imageObjectArea ? imageObjectSize : actualImageSize;
            return new Bitmap(metafileSize.Width, metafileSize.Height);
        }

        return new Bitmap(actualImageSize.Width, actualImageSize.Height);
    }

    /// <summary>
    /// Builds key + option suffix + the JPEG extension, then swaps the extension to .gif for
    /// animated GIFs or .png when converting, e.g. key_X with convertToPng becomes key_X.png.
    /// </summary>
    private static string GetHtml5Filename(string uniqueKey, (string,RotateFlipType,bool,bool) imageAnalysis, ImageInfo info, bool convertToPng)
    {
        var html5Filename = $"{uniqueKey}{imageAnalysis.Item1}{Windows.Forms.Common.DescriptionOfEnum(AssetType.Jpeg)}";
        if (info.IsAnimated)
        {
            return Path.ChangeExtension(html5Filename, ".gif");
        }

        if (convertToPng)
        {
            return Path.ChangeExtension(html5Filename, ".png");
        }

        return html5Filename;
    }

    /// <summary>
    /// Any colour key with nonzero alpha means PNG; a GIF means PNG when transparent or animated;
    /// any other source means PNG unless it is a JPEG asset.
    /// </summary>
    private static bool ShouldConvertToPng(Image image, Color transparentColor, AssetType assetType, ImageInfo imageInfo)
    {
        if (transparentColor.A != 0)
        {
            return true;
        }

        if (image.IsGif())
        {
            var isGifTransparent = imageInfo.Transparent || imageInfo.IsAnimated;

            return isGifTransparent;
        }

        return assetType != AssetType.Jpeg;
    }

    /// <summary>
    /// Scales each dimension by crop size over original size, rounded; Math.Max guards both a zero
    /// divisor and a zero result.
    /// </summary>
    private static Size ScaleToCropRectangle(Size currentSize, SizeF targetSize, Size originalSize)
    {
        return new Size((int)Math.Max(1, Math.Round(currentSize.Width * (targetSize.Width / Math.Max(1, originalSize.Width)))), (int)Math.Max(1, Math.Round(currentSize.Height * (targetSize.Height / Math.Max(1, originalSize.Height)))));
    }

    /// <summary>
    /// Builds the file-name suffix from flips, metafile size, colour key, JPEG quality, brightness,
    /// contrast, recolor, blend and crop, and decides whether the source can be published
    /// unchanged.
    /// </summary>
    static (string,RotateFlipType transformOptions,bool useOriginalAsset, bool changedTheme) AnalyzeImage(Image image, ImageInfo info, RectangleF bounds, Size maxSize, long jpegQuality, Color transparentColor, IPictureFormat? pictureFormat, Zaldaren.Drawing.Theme.DrawingTheme? drawingTheme, RectangleF cropRectangle, bool cropped, AssetType assetType)
    {
        var optionsBuilder = new StringBuilder();

        var useOriginalAsset = false;
        RotateFlipType rotateFlip = RotateFlipType.RotateNoneFlipNone;

        // Negative width flips on X, negative height on Y, and both give an XY flip.
        if (bounds.Width < 0)
        {
            rotateFlip = RotateFlipType.RotateNoneFlipX;
        }

        if (bounds.Height < 0)
        {
            rotateFlip = rotateFlip == RotateFlipType.RotateNoneFlipX ? RotateFlipType.RotateNoneFlipXY : RotateFlipType.RotateNoneFlipY;
        }

        if (rotateFlip == RotateFlipType.RotateNoneFlipX)
        {
            optionsBuilder.Append("_X");
        }
        else if (rotateFlip == RotateFlipType.RotateNoneFlipY)
        {
            optionsBuilder.Append("_Y");
        }
        else if (rotateFlip == RotateFlipType.RotateNoneFlipXY)
        {
            optionsBuilder.Append("_XY");
        }


        // Metafiles always count as changed, and the max size goes into the name so different caps
        // produce different files.
        if (image is Metafile)
        {
            optionsBuilder.Append($"_M_{maxSize.Width}_{maxSize.Height}");
            useOriginalAsset = true;
        }

        // The colour key is added as its HTML colour string with '#' replaced by '_'.
        if (transparentColor.A > 0)
        {
            optionsBuilder.Append(ColorTranslator.ToHtml(transparentColor).Replace("#", "_", StringComparison.Ordinal));
            useOriginalAsset = true;
        }

        // Quality below 100 only marks JPEG sources, since other formats are not re-encoded for
        // quality here.
        if (jpegQuality < 100)
        {
            if (image.RawFormat.Equals(ImageFormat.Jpeg))
            {
                optionsBuilder.Append("_");
                optionsBuilder.Append(jpegQuality);
                useOriginalAsset = true;
            }
        }

        // Brightness and contrast count as set when they differ from 0 by more than 0.00001.
        if (!FloatingPointHelper.Equal(pictureFormat!.BrightnessLevel, 0, 0.00001))
        {
            optionsBuilder.Append("_B");
            optionsBuilder.Append(pictureFormat.BrightnessLevel);
            useOriginalAsset = true;
        }

        if (!FloatingPointHelper.Equal(pictureFormat.ContrastLevel, 0, 0.00001))
        {
            optionsBuilder.Append("_C");
            optionsBuilder.Append(pictureFormat.ContrastLevel);
            useOriginalAsset = true;
        }

        if (pictureFormat.Recolor != PictureRecolor.None)
        {
            optionsBuilder.Append("_R");

            switch (pictureFormat.Recolor)
            {
                case PictureRecolor.Grayscale:
                    optionsBuilder.Append("G");
                    break;
                case PictureRecolor.Sepia:
                    optionsBuilder.Append("S");
                    break;
                case PictureRecolor.Washout:
                    optionsBuilder.Append("W");
                    break;
                case PictureRecolor.BlackAndWhite:
                    optionsBuilder.Append("B");
                    break;
                default:
                    // Other recolor kinds add the theme-resolved recolor colour as HTML text
                    // without '#'.
                    optionsBuilder.Append(ColorTranslator.ToHtml(pictureFormat.RecolorVariation.ToColor(drawingTheme!)).Replace("#", "", StringComparison.Ordinal));
                    break;
            }
            useOriginalAsset = true;
        }
        
        if (pictureFormat.BlendMode != BlendMode.Normal)
        {
            optionsBuilder.Append("_Q");
            optionsBuilder.Append((int)pictureFormat.BlendMode);
            // The blend mode goes in as its integer value followed by the theme-resolved blend
            // colour.
            optionsBuilder.Append(ColorTranslator.ToHtml(pictureFormat.BlendColor.ToColor(drawingTheme!)).Replace("#", "", StringComparison.Ordinal));
            useOriginalAsset = true;
        }

        if (cropped)
        {
            // Values are truncated, e.g. a crop at 10.7,20.2 sized 300.9x200 adds
            // _P_10_20_300_200.
            optionsBuilder.AppendFormat("_P_{0}_{1}_{2}_{3}", (int)cropRectangle.Left, (int)cropRectangle.Top, (int)cropRectangle.Width, (int)cropRectangle.Height);
            useOriginalAsset = true;
        }

        var useWSF = !useOriginalAsset 
                     && !info.IsAnimated 
                     && !image.RawFormat.Equals(ImageFormat.Tiff) 
                     && !image.RawFormat.Equals(ImageFormat.Bmp)
                     && rotateFlip == RotateFlipType.RotateNoneFlipNone && assetType != AssetType.Swf;


        // Returned as (suffix, flip, useWSF, useOriginalAsset); callers read the third element by
        // the name useOriginalAsset and the fourth by changedTheme.
        return (optionsBuilder.ToString(), rotateFlip, useWSF, useOriginalAsset);
    }

    /// <summary>
    /// A path whose extension equals the JPEG extension text is saved with jpegQuality; any other
    /// extension goes through the matching GDI+ encoder.
    /// </summary>
    static void SaveImage(Image image, string targetPath, long jpegQuality)
    {
        if (Path.GetExtension(targetPath) == Windows.Forms.Common.DescriptionOfEnum(AssetType.Jpeg))
        {
            image.SaveAsJpg(targetPath, jpegQuality);
        }
        else
        {
            image.SaveImageWithRetry(targetPath, GetImageFormatFromExtension(Path.GetExtension(targetPath)));
        }
    }

    private static ImageFormat GetImageFormatFromExtension(string ext)
    {
        // Picks the first encoder whose extension list contains ext case-insensitively; no match
        // yields an ImageFormat built from Guid.Empty.
        var result = ImageCodecInfo.GetImageEncoders().FirstOrDefault(x => x.FilenameExtension?.IndexOf(ext, StringComparison.InvariantCultureIgnoreCase) >= 0)?.FormatID;
        return new ImageFormat(result ?? Guid.Empty);
    }

    /// <summary>
    /// Scans every pixel row by row as one flat sequence, so runs continue across row ends; each
    /// run is written as a hex count followed by X for nonzero alpha or O for zero alpha.
    /// </summary>
    private static unsafe string GetRLEMask(Bitmap bitmap)
    {
        var maskBuilder = new StringBuilder();
        var height = bitmap.Height;
        var width = bitmap.Width;
        var bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, bitmap.PixelFormat);

        try
        {
            // -1 marks that no pixel has been seen yet; it stays -1 for a zero-size bitmap, which
            // gives an empty string.
            var runLength = -1;
            var runOpaque = false;
            var stride = bitmapData.Stride;

            for (var y = 0; y < height; y++)
            {
                // Rows are addressed through the stride so padding at the end of a row is skipped.
                var row = (byte*)bitmapData.Scan0 + y * stride;

                for (var x = 0; x < width; x++)
                {
                    var opaque = row[x * 4 + 3] != 0;

                    if (runLength == -1)
                    {
                        runLength = 1;
                    }
                    else if (runOpaque == opaque)
                    {
                        runLength++;
                    }
                    else
                    {
                        // A change of opacity closes the run, e.g. 3 transparent then 2 opaque
                        // pixels give 3O then 2X.
                        maskBuilder.Append(runLength.ToString("X"));
                        maskBuilder.Append(runOpaque ? "X" : "O");
                        runLength = 1;
                    }

                    runOpaque = opaque;
                }
            }

            // The last open run is written after the loop, so the mask always ends with the final
            // pixel's state.
            if (runLength > 0)
            {
                maskBuilder.Append(runLength.ToString("X"));
                maskBuilder.Append(runOpaque ? "X" : "O");
            }
        }
        finally
        {
            bitmap.UnlockBits(bitmapData);
        }

        return maskBuilder.ToString();
    }
}
