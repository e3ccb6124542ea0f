/*
 * Reports an "image-import" analytics event with the image's source, file format, pixel format and
 * size. Images already in memory are measured at once. Assets and file paths are read on a
 * fire-and-forget background task so the caller is not blocked. Every path builds its properties
 * through GetImageProperties and sends them through Track.
 */
using Zaldaren.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Microsoft.VisualStudio.Threading;
using System.Collections.Generic;

namespace Zaldaren.Design;

public static class ImageImportAnalytics
{
    public static void TrackImport(ImageImportSource source, Image image)
    {
        var imageProperties = GetImageProperties(source, image);
        Track(imageProperties);
    }

    internal static void TrackImport(ImageImportSource source, IAsset asset)
    {
        // Vector assets are described without rasterising them: SVG is reported as both the file
        // format and the pixel-format name, and the size is the asset's native resolution.
        if (asset is IVectorAsset va)
        {
            var imageProperties = new Dictionary<string, object>
            {
                { "image-import-source", source.ToHumanReadableString() },
                { "image-file-format", AssetType.Svg.ToHumanReadableString() },
                { "image-pixel-format-name", AssetType.Svg.ToHumanReadableString() },
                { "image-width-pixels", va.NativeResolution.Width },
                { "image-height-pixels", va.NativeResolution.Height },
            };
            Track(imageProperties);
        }
        else
        {
            //use a task so we dont block UI.
            JoinableTaskExtensions.Forget(Task.Run(() =>
            {
                using var imageContainer = asset.GetImage();
                var imageProperties = GetImageProperties(source, imageContainer.Image);
                Track(imageProperties);
            }));
        }
    }

    internal static void TrackImport(ImageImportSource source, string filePath)
    {
        // Any failure to load the file still produces an event. That event carries only the source
        // and a format taken from the file name.
        JoinableTaskExtensions.Forget(Task.Run(() =>
        {
            try
            {
                using var image = Image.FromFile(filePath);
                var imageProperties = GetImageProperties(source, image);
                Track(imageProperties);
            }
            catch
            {
                var imageProperties = GetImageProperties(source, null, filePath);
                Track(imageProperties);
            }
        }));
    }

    /// <summary>
    /// The import source is always set. Width, height and both format names are added only when an
    /// image is given. Without one, only the file format is added, taken from the file name, or
    /// Unknown when the path is null or blank.
    /// </summary>
    private static Dictionary<string, object> GetImageProperties(ImageImportSource source, Image image = null, string? sourceFilePath = null)
    {
        var imageProperties = new Dictionary<string, object>
        {
            { "image-import-source", source.ToHumanReadableString() }
        };
        if (image != null)
        {
            imageProperties.Add("image-width-pixels", image.Width);
            imageProperties.Add("image-height-pixels", image.Height);
            imageProperties.Add("image-file-format", GetAssetType(image).ToHumanReadableString());
            imageProperties.Add("image-pixel-format-name", image.PixelFormat.ToHumanReadableString());
        }
        else
        {//image was not readable:
            imageProperties.Add("image-file-format", (string.IsNullOrWhiteSpace(sourceFilePath) ? AssetType.Unknown : AssetTypeCalculator.CalculateFromFileName(sourceFilePath)).ToHumanReadableString());
        }

        return imageProperties;
    }

    private static void Track(Dictionary<string, object> imageProperties)
    {
        Zaldaren.Instances.Analytics.Track("image-import", imageProperties);
    }

    /// <summary>
    /// RawFormat is compared against each known format in turn, and the first match wins.
    /// </summary>
    private static AssetType GetAssetType(Image image)
    {
        var rawFormat = image.RawFormat;
        if (rawFormat.Equals(ImageFormat.Bmp))
            return AssetType.Bmp;
        if (rawFormat.Equals(ImageFormat.Emf))
            return AssetType.Emf;
        if (rawFormat.Equals(ImageFormat.Wmf))
            return AssetType.Wmf;
        if (rawFormat.Equals(ImageFormat.Exif))
            return AssetType.Exif;
        if (rawFormat.Equals(ImageFormat.Gif))
            return AssetType.Gif;
        if (rawFormat.Equals(ImageFormat.Icon))
            return AssetType.Icon;
        if (rawFormat.Equals(ImageFormat.Jpeg))
            return AssetType.Jpeg;
        if (rawFormat.Equals(ImageFormat.Png))
            return AssetType.Png;
        if (rawFormat.Equals(ImageFormat.Tiff))
            return AssetType.Tiff;

        // In-memory bitmaps have no file format of their own, so one is inferred from pixel depth.
        // Any of the three 32-bit layouts counts as PNG, 24-bit RGB counts as JPEG, and anything
        // else falls through to Unknown.
        if (rawFormat.Equals(ImageFormat.MemoryBmp))
        {
            if (image.PixelFormat == PixelFormat.Format32bppArgb ||
                image.PixelFormat == PixelFormat.Format32bppRgb ||
                image.PixelFormat == PixelFormat.Format32bppPArgb) //in case from clipboard
                return AssetType.Png;

            if (image.PixelFormat == PixelFormat.Format24bppRgb)
                return AssetType.Jpeg;
        }
        return AssetType.Unknown;
    }
}
