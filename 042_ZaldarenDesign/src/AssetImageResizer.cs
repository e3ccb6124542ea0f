/*
 * Wraps an image for storage as an asset. It shrinks oversized non-animated bitmaps and provides
 * its bytes as a stream and a cached checksum. The stream holds the original file's bytes when no
 * resize happened and the file exists; otherwise it holds the current image encoded in its
 * original format.
 */
using Zaldaren.IO;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Zaldaren.Design.Internal;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design;

internal sealed class AssetImageResizer : IDisposable
{
    public const int DefaultMaxImageSize = 2048;

    private readonly string sourceFile;
    private readonly Image image;
    private readonly Image resizedImage;
    private readonly ImageFormat originalImageFormat;

    private string? checksum;

    /// <summary>
    /// Each read opens a new stream that the caller must dispose.
    /// </summary>
    public Stream Stream => resizedImage is null && File.Exists(sourceFile) ? File.OpenRead(sourceFile) : GetStream(image, originalImageFormat);


    public string Checksum
    {
        get
        {
            // The checksum is computed once from Stream and reused until the instance is dropped.
            if (string.IsNullOrEmpty(checksum))
            {
                using var stream = Stream;
                checksum = ChecksumCalculator.GetChecksum(stream);
            }

            return checksum;
        }
    }

    public AssetImageResizer(Image image, string sourceFile, int? maxImageSizeOverride = null)
    {
        this.sourceFile = sourceFile;
        this.image = image;
        originalImageFormat = image.RawFormat;

        // Animated GIFs and non-Bitmap images such as metafiles are never resized. A bitmap is
        // resized when either side exceeds the limit; for example, 4000×1000 with the default 2048
        // is resized.
        var animatedGif = originalImageFormat.Equals(ImageFormat.Gif) && ImageAnimator.CanAnimate(image);

        var maxImageSize = maxImageSizeOverride ?? DefaultMaxImageSize;

        if (image is Bitmap && animatedGif == false)
        {
            if (image.Width > maxImageSize || image.Height > maxImageSize)
            {
                resizedImage = image.Resize(maxImageSize, InterpolationMode.HighQualityBicubic);

                this.image = resizedImage;
            }
        }
    }

    /// <summary>
    /// The returned stream is positioned at 0 and is owned by the caller. If encoding throws, it is
    /// disposed before the exception escapes.
    /// </summary>
    public static Stream GetStream(Image image, ImageFormat imageFormat = null)
    {
        var nativeMemoryStream = new NativeMemoryStream();

        var success = false;

        try
        {
            SaveToStream(image, nativeMemoryStream, imageFormat);

            nativeMemoryStream.Position = 0;

            success = true;

            return nativeMemoryStream;
        }
        finally
        {
            if (success == false)
            {
                nativeMemoryStream.Dispose();
            }
        }
    }

    public static void SaveToFile(Image image, string filePath, ImageFormat imageFormat)
    {
        using var fs = new FileStream(filePath, FileMode.Create);

        SaveToStream(image, fs, imageFormat);
    }

    private static void SaveToStream(Image image, Stream stream, ImageFormat imageFormat = null)
    {
        if (image is Metafile metafile)
        {
            metafile.SaveEmfToStream(stream);
        }
        else
        {
            // Encodes with the given format, or the image's own when none is given, passing PNG to
            // FindEncoder as the alternative format.
            var encoder = ImagingHelper.FindEncoder(imageFormat ?? image.RawFormat, ImageFormat.Png);

            image.Save(stream, encoder, null);
        }
    }

    /// <summary>
    /// Only the resized copy is disposed here; the image passed to the constructor stays the
    /// caller's to dispose.
    /// </summary>
    public void Dispose()
    {
        resizedImage?.Dispose();
    }
}
