using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.IO.Packaging;
using Zaldaren.ThreeSixty.Api;
using CloudManager = Zaldaren.ThreeSixty.Api.CloudManager;

namespace Zaldaren.CloudProjects;

/// <summary>Matching an existing local file against a cloud manifest, for binding it as the local copy of that one project.</summary>
internal static class CloudLocalFileMatcher
{
    /// <summary>
    /// True if every part of <paramref name="manifest"/> is present - same name, CRC-32, and length - as a
    /// media part inside the ZIP at <paramref name="filePath"/>, and that the ZIP has no other media parts.
    /// A failed read (locked file, non-ZIP) is treated as "doesn't match" rather than an error.
    /// </summary>
    public static bool MediaMatches(string filePath, CloudManager.CloudProjectManifest manifest)
    {
        // An empty result means no match even for an empty manifest.
        var localEntries = CloudZipMetadataReader.TryReadEntryMetadata(filePath);
        if (localEntries.Count == 0)
        {
            return false;
        }

        // Names are compared without the leading slash. ToDictionary throws if two manifest names
        // differ only by that slash.
        var manifestPartsByName = manifest.Parts
            .ToDictionary(part => part.PartName.TrimStart('/'), part => part, StringComparer.Ordinal);
        var mediaEntries = localEntries
            .Where(entry => CloudPartClassifier.IsMediaPart(entry.Key))
            .ToList();
        // Equal counts reject a local file that has extra media parts. Each local media entry must
        // also match a manifest part by name, CRC-32 and length.
        return mediaEntries.Count == manifestPartsByName.Count &&
               mediaEntries.All(entry => manifestPartsByName.TryGetValue(entry.Key, out var manifestPart) &&
                                         manifestPart.Crc32 == entry.Value.Crc32 &&
                                         manifestPart.Length == entry.Value.Size);
    }

    /// <summary>
    /// Opens <paramref name="filePath"/> as an OPC package and computes the canonical hash of its non-media
    /// parts, or <see langword="null"/> if the file can't be read as a package.
    /// </summary>
    public static string? TryComputeStructureCanonicalHash(string filePath, CancellationToken cancellationToken)
    {
        try
        {
            // FileShare.Delete lets other processes delete or rename the file while it is being
            // read.
            using var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete);
            using var package = System.IO.Packaging.Package.Open(stream, FileMode.Open, FileAccess.Read);
            return StructureBundleCanonicalHash.Compute(
                package.GetParts().Where(part => !CloudPartClassifier.IsMediaPart(part)),
                cancellationToken);
        }
        catch (Exception exception) when (exception is IOException or FileFormatException or InvalidDataException or UnauthorizedAccessException)
        {
            return null;
        }
    }
}
