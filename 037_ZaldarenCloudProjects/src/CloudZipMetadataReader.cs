using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

namespace Zaldaren.CloudProjects;

/// <summary>
/// Per-entry size + CRC of a zip's STORED bytes, from its central directory.
/// </summary>
public static class CloudZipMetadataReader
{
    /// <summary>
    /// Reads entry → (Size, Crc32) for every FILE entry in the .zip at <paramref name="zipFilePath"/>.
    /// Returns an empty dictionary for a missing / unreadable archive.
    /// </summary>
    public static IReadOnlyDictionary<string, ZipEntryMetadata> TryReadEntryMetadata(
        string zipFilePath
    )
    {
        // Only IO and access failures are swallowed here; a bad path or argument still throws.
        try
        {
            using FileStream stream = new(
                zipFilePath,
                FileMode.Open,
                FileAccess.Read,
                FileShare.Read | FileShare.Delete
            );
            // The stream overload leaves the stream open, so the using above is what closes the
            // file.
            return TryReadEntryMetadata(stream);
        }
        catch (Exception e)
            when (e is IOException or UnauthorizedAccessException)
        {
            // Same empty, ordinal-keyed shape as a failed parse, so callers can't tell missing
            // from corrupt.
            return new Dictionary<string, ZipEntryMetadata>(StringComparer.Ordinal);
        }
    }

    /// <summary>
    /// Seekable-stream overload; the stream is left open.
    /// </summary>
    public static IReadOnlyDictionary<string, ZipEntryMetadata> TryReadEntryMetadata(
        Stream zipStream
    )
    {
        // Ordinal keys: entry names are compared byte-exact, so case variants are distinct
        // entries.
        Dictionary<string, ZipEntryMetadata> result = new(StringComparer.Ordinal);
        try
        {
            using ZipFile archive = new(zipStream, leaveOpen: true);
            // A parse failure partway through discards everything read so far rather than
            // returning a partial map.
            foreach (ZipEntry entry in archive)
            {
                // Directory entries have no stored bytes to compare, so they are left out.
                if (!entry.IsFile)
                {
                    continue;
                }

                // A duplicate name keeps the last entry's metadata.
                result[entry.Name] = new ZipEntryMetadata(entry.Size, entry.Crc);
            }
        }
        catch (Exception e)
            when (e is IOException or UnauthorizedAccessException or ZipException)
        {
            return new Dictionary<string, ZipEntryMetadata>(StringComparer.Ordinal);
        }
        return result;
    }

    public readonly record struct ZipEntryMetadata(long Size, long Crc32);
}
