using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Zaldaren.DataModel.Attributes;
using Zaldaren.Enums;

namespace Zaldaren.Design;

/// <summary>
/// Tells the asset type of a file from its extension or its first bytes, and which kind of media
/// (picture, vector, movie, sound) a type is.
/// </summary>
public static class AssetTypeCalculator
{
    /// <summary>
    /// Each type's extension (its description) and the extensions of its file name filter.
    /// </summary>
    private static readonly Lazy<Dictionary<string, AssetType>> TypesByExtension = new(() =>
    {
        var map = new Dictionary<string, AssetType>(StringComparer.OrdinalIgnoreCase);
        foreach (var field in typeof(AssetType).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            var type = (AssetType)field.GetValue(null);
            if (field.GetCustomAttribute<FileNameFilterAttribute>() != null)
            {
                var filter = FileNameFilterAttribute.FromEnumToFileNameFilter(type);
                var patterns = filter.Substring(filter.LastIndexOf('|') + 1);
                foreach (var pattern in patterns.Split(';'))
                {
                    var extension = Path.GetExtension(pattern.Trim());
                    if (!string.IsNullOrEmpty(extension) && !map.ContainsKey(extension))
                    {
                        map[extension] = type;
                    }
                }
            }

            var description = field.GetCustomAttribute<DescriptionAttribute>()?.Description;
            if (!string.IsNullOrEmpty(description) && description.StartsWith(".") && !map.ContainsKey(description))
            {
                map[description] = type;
            }
        }

        return map;
    });

    private static readonly AssetType[] RasterTypes = { AssetType.Bmp, AssetType.Exif, AssetType.Gif, AssetType.Icon, AssetType.Jpeg, AssetType.Png, AssetType.Tiff };

    private static readonly AssetType[] MetaFileTypes = { AssetType.Emf, AssetType.Wmf };

    private static readonly AssetType[] MovieTypes = { AssetType.WebM, AssetType.Flv, AssetType.Mp4, AssetType.Avi, AssetType.Wmv, AssetType.Mov, AssetType.Mpg, AssetType.Dv, AssetType.ThreeG };

    private static readonly AssetType[] AudioTypes = { AssetType.Wma, AssetType.Mp3, AssetType.Wav, AssetType.M4a, AssetType.AAC, AssetType.AIFF, AssetType.AIF, AssetType.OGG };

    /// <summary>Whether the type is WebM, the web video format that the program plays and publishes.</summary>
    public static bool IsWebmAndIsSupported(this AssetType assetType) => assetType == AssetType.WebM;

    /// <summary>
    /// The type that the file's extension stands for; Unknown for an unknown or missing extension.
    /// </summary>
    public static AssetType ExtractAssetType(string fileName)
    {
        var extension = Path.GetExtension(fileName ?? string.Empty);
        return !string.IsNullOrEmpty(extension) && TypesByExtension.Value.TryGetValue(extension, out var type) ? type : AssetType.Unknown;
    }

    /// <summary>
    /// The type of the image's own format (png, jpeg, gif ...); Unknown for an image made in memory.
    /// </summary>
    public static AssetType ExtractAssetType(System.Drawing.Image image)
    {
        var format = image?.RawFormat.Guid;
        if (format == System.Drawing.Imaging.ImageFormat.Png.Guid) return AssetType.Png;
        if (format == System.Drawing.Imaging.ImageFormat.Jpeg.Guid) return AssetType.Jpeg;
        if (format == System.Drawing.Imaging.ImageFormat.Gif.Guid) return AssetType.Gif;
        if (format == System.Drawing.Imaging.ImageFormat.Bmp.Guid) return AssetType.Bmp;
        if (format == System.Drawing.Imaging.ImageFormat.Tiff.Guid) return AssetType.Tiff;
        if (format == System.Drawing.Imaging.ImageFormat.Emf.Guid) return AssetType.Emf;
        if (format == System.Drawing.Imaging.ImageFormat.Wmf.Guid) return AssetType.Wmf;
        return AssetType.Unknown;
    }

    public static AssetType CalculateFromFileName(string fileName) => ExtractAssetType(fileName);

    /// <summary>
    /// The type of a picture file read from its first bytes; a file that shows no known signature
    /// is typed by its extension.
    /// </summary>
    public static AssetType CalculateFromFileSignature(string fileName)
    {
        if (!File.Exists(fileName))
        {
            return ExtractAssetType(fileName);
        }

        var header = new byte[64];
        int read;
        using (var stream = File.OpenRead(fileName))
        {
            read = stream.Read(header, 0, header.Length);
        }

        bool StartsWith(params byte[] signature) => read >= signature.Length && signature.Select((b, i) => header[i] == b).All(x => x);

        if (StartsWith(0x89, 0x50, 0x4E, 0x47)) return AssetType.Png;
        if (StartsWith(0xFF, 0xD8, 0xFF)) return AssetType.Jpeg;
        if (StartsWith(0x47, 0x49, 0x46, 0x38)) return AssetType.Gif;
        if (StartsWith(0x42, 0x4D)) return AssetType.Bmp;
        if (StartsWith(0x49, 0x49, 0x2A, 0x00) || StartsWith(0x4D, 0x4D, 0x00, 0x2A)) return AssetType.Tiff;
        if (StartsWith(0x00, 0x00, 0x01, 0x00)) return AssetType.Icon;
        if (StartsWith(0xD7, 0xCD, 0xC6, 0x9A)) return AssetType.Wmf;
        // An enhanced metafile starts with its header record (type 1) and carries " EMF" at 40.
        if (StartsWith(0x01, 0x00, 0x00, 0x00) && read >= 44 && Encoding.ASCII.GetString(header, 40, 4) == " EMF") return AssetType.Emf;

        var text = Encoding.UTF8.GetString(header, 0, read).TrimStart('\uFEFF', ' ', '\r', '\n', '\t');
        if (text.StartsWith("<svg", StringComparison.OrdinalIgnoreCase) ||
            (text.StartsWith("<?xml", StringComparison.OrdinalIgnoreCase) && ExtractAssetType(fileName) == AssetType.Svg))
        {
            return AssetType.Svg;
        }

        return ExtractAssetType(fileName);
    }

    public static bool IsRaster(AssetType assetType) => RasterTypes.Contains(assetType);

    public static bool IsRaster(string fileName) => IsRaster(ExtractAssetType(fileName));

    public static bool IsMetaFile(AssetType assetType) => MetaFileTypes.Contains(assetType);

    public static bool IsMetaFile(string fileName) => IsMetaFile(ExtractAssetType(fileName));

    public static bool IsVector(AssetType assetType) => assetType == AssetType.Svg;

    public static bool IsVector(string fileName) => IsVector(ExtractAssetType(fileName));

    /// <summary>
    /// Pictures: raster images, metafiles and vector graphics.
    /// </summary>
    public static bool IsImage(AssetType assetType) => IsRaster(assetType) || IsMetaFile(assetType) || IsVector(assetType);

    public static bool IsImage(string fileName) => IsImage(ExtractAssetType(fileName));

    public static bool IsMovie(AssetType assetType) => MovieTypes.Contains(assetType);

    public static bool IsMovie(string fileName) => IsMovie(ExtractAssetType(fileName));

    public static bool IsAudio(AssetType assetType) => AudioTypes.Contains(assetType);

    public static bool IsAudio(string fileName) => IsAudio(ExtractAssetType(fileName));
}
