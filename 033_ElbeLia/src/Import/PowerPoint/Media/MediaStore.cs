/*
 * Converts pictures, SVGs, videos and audio referenced from PowerPoint parts into files under one
 * working directory, and hands back their paths. Each public entry point resolves a source path
 * for the media (an embedded part's URI or a linked file's local path), checks a per-instance
 * cache keyed by that source path and the target format, and only on a miss calls the matching
 * Store method. Store methods write or reuse a file, then record its path in the cache, so each
 * source is converted at most once per format for the store's lifetime. Failures are logged
 * through the import log and surface as null rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Enums;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Office2019.Drawing.SVG;
using DocumentFormat.OpenXml.Packaging;
using Image = System.Drawing.Image;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using Path = System.IO.Path;

namespace ElbeLia.Import.PowerPoint.Media;

internal class MediaStore
{

    #region Values

    /// <summary>
    /// Subfolder "MediaStore" under the import temp path; every converted or copied file is written
    /// here under a random name.
    /// </summary>
    private string WorkingDirectory { get; }

    /// <summary>
    /// Cache of produced files: outer key is the source path from MediaSourcePath, inner key the
    /// output format. Failed conversions are never added, so a later request for the same source
    /// retries.
    /// </summary>
    private readonly Dictionary<string, IDictionary<MediaFormat, string>> storePathsByFormatBySourcePath = new();

    #endregion

    #region Constructors

    public MediaStore(string importTempPath)
    {
        // Directory.CreateDirectory does nothing if the folder already exists, so several stores
        // sharing one temp path do not fail here.
        WorkingDirectory = Path.Combine(importTempPath, "MediaStore");
        Directory.CreateDirectory(WorkingDirectory);
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// True when the blip carries an SVG extension element among its descendants, which
    /// SvgPathFromSvgBlip can then read.
    /// </summary>
    public static bool BlipHasSvg(Blip blip)
    {
        return blip.Descendants<SVGBlip>().Any();
    }

    /// <summary>
    /// Builds the cache key for a media reference. Embedded videos and audio (isVideo) are looked
    /// up among data part relationships, other embeds via GetPartById, and both yield the part URI
    /// string. Linked media yield the local file path, but only when the link is a file URI that
    /// exists on disk; online links, missing relationships and references with neither id give
    /// null.
    /// </summary>
    private static string MediaSourcePath(OpenXmlPart parentPart, MediaPartReference partReference, bool isVideo)
    {
        if (partReference.EmbedPartId != null)
        {
            if (isVideo)
            {
                var part = parentPart.DataPartReferenceRelationships.FirstOrDefault(part => part.Id == partReference.EmbedPartId);
                if (part is null)
                {
                    PowerPointImportLog.AssertFail("Embedded data part not found");
                    return null;
                }

                return part.Uri.ToString();
            }

            var contentPart = parentPart.GetPartById(partReference.EmbedPartId);
            return contentPart.Uri.ToString();
        }

        if (partReference.LinkPartId != null)
        {
            var source = LinkedMediaSource(parentPart, partReference.LinkPartId);
            if (source is null || source.OnlinePath != null)
            {
                PowerPointImportLog.AssertFail("Cannot get linked media source");
                return null;
            }

            if (!File.Exists(source.FilePath))
            {
                PowerPointImportLog.AssertFail("Linked file not found");
                return null;
            }

            return source.FilePath;
        }

        PowerPointImportLog.AssertFail("No embed or link");
        return null;
    }

    /// <summary>
    /// Opens a readable stream over the same media MediaSourcePath resolves; the caller owns and
    /// must dispose it. Any exception while resolving or opening is caught and reported as null.
    /// </summary>
    private static Stream MediaPartStream(OpenXmlPart parentPart, MediaPartReference partReference, bool isVideo)
    {
        if (partReference.EmbedPartId != null)
        {
            try
            {
                if (isVideo)
                {
                    var part = parentPart.DataPartReferenceRelationships.FirstOrDefault(part => part.Id == partReference.EmbedPartId);
                    if (part is null)
                    {
                        PowerPointImportLog.Logger.Error("Cannot get data part '{Embed}'", partReference.EmbedPartId);
                        return null;
                    }

                    return part.DataPart.GetStream();
                }
                var contentPart = parentPart.GetPartById(partReference.EmbedPartId);
                return contentPart.GetStream();
            }
            catch
            {
                PowerPointImportLog.AssertFail("Cannot get part stream");
                return null;
            }
        }

        if (partReference.LinkPartId != null)
        {
            try
            {
                var source = LinkedMediaSource(parentPart, partReference.LinkPartId);
                if (source.OnlinePath != null)
                {
                    PowerPointImportLog.AssertFail("Cannot get linked media source");
                    return null;
                }

                if (!File.Exists(source.FilePath))
                {
                    PowerPointImportLog.AssertFail("Linked file not found");
                    return null;
                }

                // FileShare.ReadWrite lets the linked file be opened even while another process
                // holds it open for writing.
                return new FileStream(source.FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
            catch
            {
                PowerPointImportLog.AssertFail("Cannot get file stream");
                return null;
            }
        }

        PowerPointImportLog.AssertFail("No embed or link specified");
        return null;
    }

    /// <summary>
    /// Resolves an external relationship by id. File URIs give a MediaSource with FilePath set from
    /// LocalPath; any other URI gives OnlinePath from AbsolutePath with FilePath null. Null when no
    /// relationship has that id.
    /// </summary>
    public static MediaSource LinkedMediaSource(OpenXmlPart parentPart, string linkPartId)
    {
        var relationship = parentPart.ExternalRelationships.FirstOrDefault(relationship => relationship.Id == linkPartId);
        if (relationship is null)
        {
            return null;
        }

        if (!relationship.Uri.IsFile)
        {
            return new MediaSource(null, relationship.Uri.AbsolutePath);
        }

        return new MediaSource(relationship.Uri.LocalPath, null);
    }

    /// <summary>
    /// Exactly one of the two paths is set by LinkedMediaSource.
    /// </summary>
    public record MediaSource(string FilePath, string OnlinePath);

    #endregion

    #region Public Methods

    #region PNG

    /// <summary>
    /// Returns a PNG-usable path for a blip, reusing a cached result for the same embedded part or
    /// linked file. Two slides pointing at the same media part therefore share one output file.
    /// </summary>
    public string PngPathFromBlip(OpenXmlPart parentPart, Blip blip)
    {

        var partReference = MediaPartReference.FromBlip(blip);

        var sourcePath = MediaSourcePath(parentPart, partReference, false);
        if (sourcePath is null)
        {
            return null;
        }

        var existingWorkingPath = MediaStorePath(sourcePath, MediaFormat.Png);
        if (existingWorkingPath != null)
        {
            return existingWorkingPath;
        }

        return StorePngBlip(parentPart, blip, sourcePath);

    }

    /// <summary>
    /// Must be called only after MediaStorePath missed for this source and PNG, because
    /// Dictionary.Add throws if a PNG entry already exists.
    /// </summary>
    private string StorePngBlip(OpenXmlPart parentPart, Blip blip, string sourcePath)
    {
        var path = BlipPathAsPngWithCopy(parentPart, blip, false);
        if (path is null)
        {
            return null;
        }

        if (!storePathsByFormatBySourcePath.TryGetValue(sourcePath, out var storePathsByFormat))
        {
            storePathsByFormat = new Dictionary<MediaFormat, string>();
            storePathsByFormatBySourcePath.Add(sourcePath, storePathsByFormat);
        }

        storePathsByFormat.Add(MediaFormat.Png, path);

        return path;
    }

    /// <summary>
    /// With copyLinked false, a linked file that AssetTypeCalculator reports as an image is
    /// returned as it stands, without re-encoding, so the path need not end in .png. Otherwise the
    /// media is decoded with System.Drawing and saved as a new PNG in the working directory. Any
    /// decode or save failure yields null.
    /// </summary>
    private string BlipPathAsPngWithCopy(OpenXmlPart parentPart, Blip blip, bool copyLinked = false)
    {
        try
        {
            if (blip.Link != null && !copyLinked)
            {
                var source = LinkedMediaSource(parentPart, blip.Link);
                if (source.FilePath is null)
                {
                    PowerPointImportLog.AssertFail("Cannot get linked image source");
                    return null;
                }

                if (!File.Exists(source.FilePath))
                {
                    PowerPointImportLog.AssertFail("Linked file not found");
                    return null;
                }

                if (AssetTypeCalculator.IsImage(source.FilePath))
                {
                    return source.FilePath;
                }
            }

            var partReference = MediaPartReference.FromBlip(blip);

            using var stream = MediaPartStream(parentPart, partReference, false);
            if (stream == null)
            {
                return null;
            }

            using var originalImage = Image.FromStream(stream);

            var newFileName = Utilities.RandomFileName(".png");
            var path = Path.Combine(WorkingDirectory, newFileName);
            originalImage.Save(path, ImageFormat.Png);

            return path;
        }
        catch
        {
            PowerPointImportLog.AssertFail("Cannot store PNG");
            return null;
        }
    }

    #endregion
    #region SVG

    /// <summary>
    /// Same lookup-then-store flow as PngPathFromBlip, but with the SVG extension's own embed or
    /// link ids and a separate SVG cache slot.
    /// </summary>
    public string SvgPathFromSvgBlip(OpenXmlPart parentPart, SVGBlip svgBlip)
    {

        var partReference = MediaPartReference.FromSvgBlip(svgBlip);

        var sourcePath = MediaSourcePath(parentPart, partReference, false);
        if (sourcePath is null)
        {
            return null;
        }

        var existingWorkingPath = MediaStorePath(sourcePath, MediaFormat.Svg);
        if (existingWorkingPath != null)
        {
            return existingWorkingPath;
        }

        return StoreSvgBlip(parentPart, svgBlip, sourcePath);

    }

    /// <summary>
    /// As with StorePngBlip, only valid after a cache miss for this source and SVG, since Add
    /// rejects a duplicate format key.
    /// </summary>
    private string StoreSvgBlip(OpenXmlPart parentPart, SVGBlip svgBlip, string sourcePath)
    {
        var path = SvgBlipPathAsSvgWithCopy(parentPart, svgBlip, false);
        if (path is null)
        {
            return null;
        }

        if (!storePathsByFormatBySourcePath.TryGetValue(sourcePath, out var storePathsByFormat))
        {
            storePathsByFormat = new Dictionary<MediaFormat, string>();
            storePathsByFormatBySourcePath.Add(sourcePath, storePathsByFormat);
        }

        storePathsByFormat.Add(MediaFormat.Svg, path);

        return path;
    }

    /// <summary>
    /// A linked file is used directly only when it is detected as SVG; any other linked type fails
    /// here instead of falling through to the embedded branch. Embedded SVG bytes are copied
    /// unchanged into a new .svg file.
    /// </summary>
    private string SvgBlipPathAsSvgWithCopy(OpenXmlPart parentPart, SVGBlip svgBlip, bool copyLinked = false)
    {
        try
        {
            if (svgBlip.Link != null && !copyLinked)
            {
                var source = LinkedMediaSource(parentPart, svgBlip.Link);
                if (source.FilePath is null)
                {
                    PowerPointImportLog.AssertFail("Cannot get linked image source");
                    return null;
                }

                if (!File.Exists(source.FilePath))
                {
                    PowerPointImportLog.AssertFail("Linked file not found");
                    return null;
                }

                if (AssetTypeCalculator.ExtractAssetType(source.FilePath) == AssetType.Svg)
                {
                    return source.FilePath;
                }
                PowerPointImportLog.AssertFail("File is not an SVG");
                return null;
            }

            var partReference = MediaPartReference.FromSvgBlip(svgBlip);

            using var stream = MediaPartStream(parentPart, partReference, false);
            if (stream == null)
            {
                return null;
            }

            var newFileName = Utilities.RandomFileName(".svg");
            var path = Path.Combine(WorkingDirectory, newFileName);
            using var fileStream = Zaldaren.Configuration.Instances.FileSystem.FileCreate(path);
            // Rewinds the part stream so the copy starts at the first byte.
            stream.Seek(0, SeekOrigin.Begin);
            stream.CopyTo(fileStream);

            return path;
        }
        catch
        {
            PowerPointImportLog.AssertFail("Cannot store SVG");
            return null;
        }
    }

    #endregion
    #region Mp4

    /// <summary>
    /// Returns an MP4 path for a shape's video, or null when the shape has no video reference, the
    /// source cannot be resolved, or conversion fails. Results are cached by source path like the
    /// image paths.
    /// </summary>
    internal string Mp4PathFromShapelike(PowerPointImporter powerPointImporter, OpenXmlPart parentPart, Shapes.Shapelike shapelike)
    {
        var partReference = MediaPartReference.FromShapelikeVideo(shapelike);
        if (partReference is null)
        {
            return null;
        }

        var sourcePath = MediaSourcePath(parentPart, partReference, true);
        if (sourcePath is null)
        {
            return null;
        }

        var existingWorkingPath = MediaStorePath(sourcePath, MediaFormat.Mp4);
        if (existingWorkingPath != null)
        {
            return existingWorkingPath;
        }

        return StoreMp4(powerPointImporter, parentPart, partReference, sourcePath);
    }

    /// <summary>
    /// Called only after a cache miss for this source and MP4; a second Add for the same source
    /// would throw.
    /// </summary>
    private string StoreMp4(PowerPointImporter powerPointImporter, OpenXmlPart parentPart, MediaPartReference partReference, string sourcePath)
    {
        var path = VideoPathAsMp4WithCopy(powerPointImporter, parentPart, partReference, sourcePath, false);
        if (path is null)
        {
            return null;
        }

        if (!storePathsByFormatBySourcePath.TryGetValue(sourcePath, out var storePathsByFormat))
        {
            storePathsByFormat = new Dictionary<MediaFormat, string>();
            storePathsByFormatBySourcePath.Add(sourcePath, storePathsByFormat);
        }

        storePathsByFormat.Add(MediaFormat.Mp4, path);

        return path;
    }

    /// <summary>
    /// A linked file already detected as MP4 is returned in place. Anything else is first copied to
    /// a working file that keeps the source extension. If that copy is detected as MP4 it is used;
    /// otherwise the importer converts it into a fresh .mp4. For example, an embedded .mov goes
    /// through the copy and then ConvertVideo.
    /// </summary>
    private string VideoPathAsMp4WithCopy(PowerPointImporter powerPointImporter, OpenXmlPart parentPart, MediaPartReference partReference, string sourcePath, bool copyLinked = false)
    {
        try
        {
            if (!string.IsNullOrEmpty(partReference.LinkPartId) && !copyLinked)
            {
                var extension = AssetTypeCalculator.ExtractAssetType(sourcePath);
                if (extension == AssetType.Mp4)
                {
                    return sourcePath;
                }
            }

            var transitionalVideoFileName = Utilities.RandomFileName(Path.GetExtension(sourcePath));
            var transitionalVideoFilePath = Path.Combine(WorkingDirectory, transitionalVideoFileName);

            // The inner using block closes the copied file before its type is detected or it is
            // passed to conversion, so both see the complete, released file.
            using (var stream = MediaPartStream(parentPart, partReference, true))
            {
                if (stream is null)
                {
                    return null;
                }

                using var transitionalFileStream = Zaldaren.Configuration.Instances.FileSystem.FileCreate(transitionalVideoFilePath);
                stream.Seek(0, SeekOrigin.Begin);
                stream.CopyTo(transitionalFileStream);
            }

            string videoFilePath;
            if (AssetTypeCalculator.ExtractAssetType(transitionalVideoFilePath) == AssetType.Mp4)
            {
                videoFilePath = transitionalVideoFilePath;
            }
            else
            {
                var videoFileName = Utilities.RandomFileName(".mp4");
                videoFilePath = Path.Combine(WorkingDirectory, videoFileName);

                if (!powerPointImporter.ConvertVideo(transitionalVideoFilePath, videoFilePath))
                {
                    return null;
                }

            }

            return videoFilePath;
        }
        catch
        {
            PowerPointImportLog.AssertFail("Cannot store MP4");
            return null;
        }
    }

    #endregion

    #region Audio

    /// <summary>
    /// Audio uses the same data-part lookup as video (isVideo true), but is cached under its own
    /// Audio format.
    /// </summary>
    internal string AudioPathFromShapelike(PowerPointImporter powerPointImporter, OpenXmlPart parentPart, Shapes.Shapelike shapelike)
    {
        var partReference = MediaPartReference.FromShapelikeAudio(shapelike);
        if (partReference is null)
        {
            return null;
        }

        var sourcePath = MediaSourcePath(parentPart, partReference, true);
        if (sourcePath is null)
        {
            return null;
        }

        var existingWorkingPath = MediaStorePath(sourcePath, MediaFormat.Audio);
        if (existingWorkingPath != null)
        {
            return existingWorkingPath;
        }

        return StoreAudio(parentPart, partReference, sourcePath);
    }

    /// <summary>
    /// Called only after a cache miss for this source and Audio.
    /// </summary>
    private string StoreAudio(OpenXmlPart parentPart, MediaPartReference partReference, string sourcePath)
    {
        var path = AudioPathWithCopy(parentPart, partReference, sourcePath, false);
        if (path is null)
        {
            return null;
        }

        if (!storePathsByFormatBySourcePath.TryGetValue(sourcePath, out var storePathsByFormat))
        {
            storePathsByFormat = new Dictionary<MediaFormat, string>();
            storePathsByFormatBySourcePath.Add(sourcePath, storePathsByFormat);
        }

        storePathsByFormat.Add(MediaFormat.Audio, path);

        return path;
    }

    /// <summary>
    /// Linked audio is returned at its original path whatever its format. Embedded audio is copied
    /// byte for byte to a working file with the source extension, with no format conversion.
    /// </summary>
    private string AudioPathWithCopy(OpenXmlPart parentPart, MediaPartReference partReference, string sourcePath, bool copyLinked = false)
    {
        try
        {
            if (!string.IsNullOrEmpty(partReference.LinkPartId) && !copyLinked)
            {
                return sourcePath;
            }

            using var stream = MediaPartStream(parentPart, partReference, true);
            if (stream is null)
            {
                return null;
            }

            var transitionalVideoFileName = Utilities.RandomFileName(Path.GetExtension(sourcePath));
            var transitionalVideoFilePath = Path.Combine(WorkingDirectory, transitionalVideoFileName);

            using var transitionalFileStream = Zaldaren.Configuration.Instances.FileSystem.FileCreate(transitionalVideoFilePath);
            stream.Seek(0, SeekOrigin.Begin);
            stream.CopyTo(transitionalFileStream);

            return transitionalVideoFilePath;
        }
        catch
        {
            PowerPointImportLog.AssertFail("Cannot store audio");
            return null;
        }
    }

    #endregion

    /// <summary>
    /// Cache lookup; null means this source has not been stored in this format yet, or the source
    /// path itself was null.
    /// </summary>
    private string MediaStorePath(string sourcePath, MediaFormat mediaFormat)
    {
        if (sourcePath is null)
        {
            PowerPointImportLog.AssertFail("Source path not set");
            return null;
        }

        if (!storePathsByFormatBySourcePath.TryGetValue(sourcePath, out var pathsByFormat))
        {
            return null;
        }

        if (!pathsByFormat.TryGetValue(mediaFormat, out var mediaPath))
        {
            return null;
        }

        return mediaPath;
    }

    #endregion

    /// <summary>
    /// Inner key of the cache; one output file per source per value.
    /// </summary>
    private enum MediaFormat { Png, Svg, Mp4, Audio }
}
